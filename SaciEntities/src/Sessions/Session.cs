/*
 * Session state stored as a data contract: an identifier, the application, a timestamp, the user
 * and a string-keyed bag of values. The Set, Get and Remove methods all work on that bag through
 * the values property, and the Set methods recreate it when it is null. The read methods catch
 * failures and return fallback results. Large string values can be read in fixed-size pieces
 * through GetValue with a chunk number, with GetValueLength used to size them.
 */
namespace SaciEntities.Sessions
{
    using System.Runtime.Serialization;
    using System.Collections.Generic;
    
    
    [DataContractAttribute(Name="Session")]
    public partial class Session : object, System.Runtime.Serialization.IExtensibleDataObject
    {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private string guidField;
        
        private SaciEntities.Sessions.Aplication aplicationField;
        
        private System.DateTime timeStampField;
        
        private SaciEntities.Sessions.User userField;
        
        /// <summary>
        /// Not a data member, so it is left out of the serialized contract and is false after
        /// deserialization.
        /// </summary>
        public bool isInternal { get; set; }

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [DataMemberAttribute(EmitDefaultValue=false)]
        public string guid
        {
            get
            {
                return this.guidField;
            }
            set
            {
                this.guidField = value;
            }
        }
        
        [DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public SaciEntities.Sessions.Aplication aplication
        {
            get
            {
                return this.aplicationField;
            }
            set
            {
                this.aplicationField = value;
            }
        }
        
        [DataMemberAttribute(IsRequired=true, Order=2)]
        public System.DateTime timeStamp
        {
            get
            {
                return this.timeStampField;
            }
            set
            {
                this.timeStampField = value;
            }
        }
        
        [DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public SaciEntities.Sessions.User user
        {
            get
            {
                return this.userField;
            }
            set
            {
                this.userField = value;
            }
        }
        
        /// <summary>
        /// Shares Order 3 with user; members with the same order are serialized alphabetically, so
        /// user comes before values.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false, Order = 3)]
        public Dictionary<string,object> values
        {
            get
            {
                return this.valuesField;
            }
            set
            {
                this.valuesField = value;
            }
        }

        /// <summary>
        /// A new Session starts with an empty bag, but the bag can become null through the setter
        /// or deserialization, which the Set methods guard against.
        /// </summary>
        public Dictionary<string, object> valuesField = new Dictionary<string, object>();

        public void SetValueString(string name, string value)
        {
            if (values == null)
            {
                values = new Dictionary<string, object>();
            }
            values[name] = value;
        }

        /// <summary>
        /// With append, the stored value becomes the current string plus the new value, e.g. "ab"
        /// then 5 gives "ab5"; a missing or non-string entry counts as empty.
        /// </summary>
        public void SetValue(string name, object value,bool append = false)
        {
            if (values == null)
            {
                values = new Dictionary<string, object>();
            }
            if (!append)
            {
                values[name] = value;
            }
            else
            {
                values[name] = GetValueString(name) + value;
            }
        }
        /// <summary>
        /// Returns empty for a missing key or a non-string value; a stored null is returned as
        /// null.
        /// </summary>
        private string GetValueString(string name)
        {
            try
            {
                return (string)values[name];
            }
            catch (System.Exception)
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Works like the non-append overload; the ref argument is only read, never reassigned.
        /// </summary>
        public void SetValue(string name, ref object value)
        {
            if (values == null)
            {
                values = new Dictionary<string, object>();
            }
            values[name] = value;
        }

        /// <summary>
        /// Static and writable, so changing it moves the chunk boundaries for every Session in the
        /// process; chunking expects a positive size.
        /// </summary>
        public static int CHUNK_SIZE = 4096;
        /// <summary>
        /// A chunk above zero picks a 1-based piece of a string value: 10000 characters give 4096,
        /// 4096 and 1808 characters for chunks 1 to 3, and empty for chunk 4. Any failure, such as
        /// a missing key, returns a fixed fallback text.
        /// </summary>
        public object GetValue(string name,int chunk=-1)
        {
            try
            {
                if (chunk > 0)
                {
                    return GetChunk((string)values[name], chunk);
                }
                return values[name];
            }
            catch (System.Exception)
            {                
                return "0  Sin Información";
            }
        }
        
        /// <summary>
        /// Lets callers work out the chunk count, e.g. 10000 / 4096 rounded up is 3; returns -1 for
        /// a missing, null or non-string value.
        /// </summary>
        public int GetValueLength(string name)
        {
            try
            {
                return ((string)values[name]).Length;
            }
            catch (System.Exception)
            {                
                return -1;
            }
        }

        /// <summary>
        /// Gives one "key=value" line per entry; a null value gives "key=", and a null bag gives an
        /// empty list.
        /// </summary>
        public List<string> GetValues()
        {
            List<string> result = new List<string>();
            if (values != null)
            {
                string item;
                foreach (var pair in values)
                {
                    item = string.Empty;
                    if (pair.Value == null || pair.Value is string)
                    {
                        item = pair.Key + "=" + pair.Value;
                    }
                    else
                    {
                        item = pair.Key + "=" + pair.Value.ToString();
                    }
                    result.Add(item);
                }
            }
            return result;
        }
        /// <summary>
        /// Enumerates the pieces lazily and stops at the requested one, so later pieces are never
        /// cut.
        /// </summary>
        private string GetChunk( string value, int chunk)
        {
            IEnumerable<string> pieces;
            pieces = Chunks(value, CHUNK_SIZE);
            int c = 1;
            foreach (var piece in pieces)
            {
                if (chunk == c)
                {
                    return piece;
                }
                c++;
            }
            return string.Empty;
        }
        static IEnumerable<string> Chunks(string str, int maxChunkSize)
        {
            for (int i = 0; i < str.Length; i += maxChunkSize)
                yield return str.Substring(i, System.Math.Min(maxChunkSize, str.Length - i));
        }
        /// <summary>
        /// A missing key or a null bag does nothing; any exception, such as one from a null name,
        /// is swallowed.
        /// </summary>
        public void RemoveValue(string name)
        {
            try
            {
                if (values != null)
                {
                    if (values.ContainsKey(name))
                    {
                        values.Remove(name); 
                    }
                }
            }
            catch (System.Exception)
            {                
            }
        }



    }
}
