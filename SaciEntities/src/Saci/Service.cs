/*
 * Describes one service entry as a data contract of six string properties, each backed by a
 * private field.
 */
using System.Runtime.Serialization;
using System.ServiceModel;


namespace SaciEntities.Saci
{
    [DataContractAttribute]
    [XmlSerializerFormat(
		Style = OperationFormatStyle.Rpc
		)]
    public class Service
    {
        /// <summary>
        /// The explicit Name fixes the serialized element name, so renaming a property does not
        /// change the contract, and the spelling SinglentonInstance must stay as it is.
        /// </summary>
        [DataMemberAttribute(Name = "ImplementedContract")]
        public string ImplementedContract { get => implementedContract; set => implementedContract = value; }
        [DataMemberAttribute(Name = "SinglentonInstance")]
        public string SinglentonInstance { get => singlentonInstance; set => singlentonInstance = value; }
        [DataMemberAttribute(Name = "Name")]
        public string Name { get => name; set => name = value; }
        [DataMemberAttribute(Name = "Url")]
        public string Url { get => url; set => url = value; }
        [DataMemberAttribute(Name = "Path")]
        public string Path { get => path; set => path = value; }
        [DataMemberAttribute(Name = "Version")]
        public string Version { get => version; set => version = value; }

        private string path;
        private string name;
        private string url;
        private string singlentonInstance;
        private string implementedContract;

        private string version;
    }
}
