namespace SaciEntities.Sessions.Etc
{
    using System.ServiceModel;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17626")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class ControlTagSaci
    {

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string version { get => versionField; set => versionField = value; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public TimeZone timeZone { get => timeZoneField; set => timeZoneField = value; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string GuidDSL { get => guidDSL; set => guidDSL = value; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Rfc { get => rfc; set => rfc = value; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public LicenciamientoSaci licenciamiento { get => licenciamientoField; set => licenciamientoField = value; }

        private string versionField;

        private TimeZone timeZoneField;

        private string guidDSL;

        private string rfc;

        private LicenciamientoSaci licenciamientoField;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17626")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class LicenciamientoSaci
    {

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Serial { get => serialField; set => serialField = value; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CodigoActivacion { get => codigoActivacionField; set => codigoActivacionField = value; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CodigoSitio { get => codigoSitioField; set => codigoSitioField = value; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string VersionTag { get => versionTagField; set => versionTagField = value; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int serviceId { get => serviceIdField; set => serviceIdField = value; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CompanyCode { get => companyCodeField; set => companyCodeField = value; }

        private string serialField;

        private string codigoActivacionField;

        private string codigoSitioField;

        private string versionTagField;

        private int serviceIdField;

        private string companyCodeField;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.17626")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class TimeZone
    {

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string standardName { get => standardNameField; set => standardNameField = value; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int offset { get => offsetField; set => offsetField = value; }

        private string standardNameField;

        private int offsetField;
    }


    [System.Runtime.Serialization.DataContractAttribute]
    [XmlSerializerFormat(
		Style = OperationFormatStyle.Rpc
		)]
    public partial class ObSession
    {

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string User { get => _user; set => _user = value; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Company { get => _company; set => _company = value; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CompanyPath { get => _companyPath; set => _companyPath = value; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Guid { get => _guid; set => _guid = value; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IdCompany { get => _idCompany; set => _idCompany = value; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ControlTagSaci ControlTagSaci { get => _controlTagSaci; set => _controlTagSaci = value; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CompanyGuid { get => _companyGuid; set => _companyGuid = value; }

        private string _user;

        private string _company;

        private string _companyPath;

        private ControlTagSaci _controlTagSaci;

        private string _idCompany;

        private string _guid;

        private string _companyGuid;
    }


    public class SessionInfo
    {
        public const string SessionName = "controlTag";
    }
}
