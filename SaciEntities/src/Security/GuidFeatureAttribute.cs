/*
 * Scans an attribute array and returns the identifier of the last FeatureAttribute found, or an
 * empty string when none match.
 */
using System;


namespace SaciEntities.Security
{
    public class GuidFeatureAttribute
    {
       
        public static string Get(System.Object[] attributes)
        {
            string Guid=string.Empty;
            try
            {
                foreach (object att in attributes)
                {
                    // Types are compared by simple name only; a failing cast or a null array is
                    // caught, and the value found so far is returned.
                    if (att.GetType().Name == typeof(FeatureAttribute).Name)
                    {
                        Guid = ((FeatureAttribute)att).FeatureGuid;
                    }
                }
            }
            catch (System.Exception)
            {
            }
            return Guid;
        }
    }
}
