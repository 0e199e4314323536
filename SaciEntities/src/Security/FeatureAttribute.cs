/*
 * Attribute usable on any target that carries one string identifier, set by the constructor and
 * read-only afterward.
 */
using System;


namespace SaciEntities.Security
{
    [AttributeUsage(AttributeTargets.All)]
    public class FeatureAttribute : System.Attribute
    {
        public string FeatureGuid => featureGuid;
        private readonly string featureGuid;

        public FeatureAttribute(string guid) => featureGuid = guid;
    }
}
