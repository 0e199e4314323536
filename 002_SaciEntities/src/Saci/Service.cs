using System.Runtime.Serialization;
using System.ServiceModel;
using SaciEntitiesDataContractAttribute = System.Runtime.Serialization.DataContractAttribute;
using SaciEntitiesDataMemberAttribute = System.Runtime.Serialization.DataMemberAttribute;


namespace SaciEntities.Saci
{
    [SaciEntitiesDataContractAttribute]
    [XmlSerializerFormat(
		Style = OperationFormatStyle.Rpc
		)]
    public class Service
    {
        [SaciEntitiesDataMemberAttribute(Name = "ImplementedContract")]
        public string ImplementedContract { get => implementedContract; set => implementedContract = value; }
        [SaciEntitiesDataMemberAttribute(Name = "SinglentonInstance")]
        public string SinglentonInstance { get => singlentonInstance; set => singlentonInstance = value; }
        [SaciEntitiesDataMemberAttribute(Name = "Name")]
        public string Name { get => name; set => name = value; }
        [SaciEntitiesDataMemberAttribute(Name = "Url")]
        public string Url { get => url; set => url = value; }
        [SaciEntitiesDataMemberAttribute(Name = "Path")]
        public string Path { get => path; set => path = value; }
        [SaciEntitiesDataMemberAttribute(Name = "Version")]
        public string Version { get => version; set => version = value; }

        private string path;
        private string name;
        private string url;
        private string singlentonInstance;
        private string implementedContract;

        private string version;
    }
}
