namespace SaciEntities.Sessions
{
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="Type")]
    public enum Type
    {
        
        [EnumMemberAttribute()]
        SACI = 0,
        
        [EnumMemberAttribute()]
        REPORTING = 1,
        
        [EnumMemberAttribute()]
        DIGITALSTORAGE = 2,
        
        [EnumMemberAttribute()]
        ADMINPAQ = 3,
        
        [EnumMemberAttribute()]
        CONTABILIDAD = 4,

        [EnumMemberAttribute()]
        BANCOS = 5,
        
        [EnumMemberAttribute()]
        CUSTOM = 6,

        [EnumMemberAttribute()]
        NOMINAS = 7,

        [EnumMemberAttribute()]
        FACTURAELECTRONICA = 8,

        [EnumMemberAttribute()]
        PUNTODEVENTA = 9,
    }
}
