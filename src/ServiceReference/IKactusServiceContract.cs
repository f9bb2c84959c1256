namespace KactusServiceClient.ServiceReference
{
    using System.Xml.Serialization;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://kactus", ConfigurationName="ServiceReference.IKNmLiycaWCF", SessionMode = System.ServiceModel.SessionMode.Required)]
    public interface IKactusServiceContract
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiycaWCF/AS_ApplyUpdates", ReplyAction="http://kactus/IKNmLiycaWCF/AS_ApplyUpdatesResponse")]
		[System.ServiceModel.ServiceKnownType(typeof(System.Object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiycaWCF/AS_GetRecords", ReplyAction="http://kactus/IKNmLiycaWCF/AS_GetRecordsResponse")]
		[System.ServiceModel.ServiceKnownType(typeof(System.Object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiycaWCF/AS_DataRequest", ReplyAction="http://kactus/IKNmLiycaWCF/AS_DataRequestResponse")]
		[System.ServiceModel.ServiceKnownType(typeof(System.Object[]))]
        object AS_DataRequest(string ProviderName, object[] Data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiycaWCF/AS_GetProviderNames", ReplyAction="http://kactus/IKNmLiycaWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiycaWCF/AS_GetParams", ReplyAction="http://kactus/IKNmLiycaWCF/AS_GetParamsResponse")]
		[System.ServiceModel.ServiceKnownType(typeof(System.Object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiycaWCF/AS_RowRequest", ReplyAction="http://kactus/IKNmLiycaWCF/AS_RowRequestResponse")]
		[System.ServiceModel.ServiceKnownType(typeof(System.Object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiycaWCF/AS_Execute", ReplyAction="http://kactus/IKNmLiycaWCF/AS_ExecuteResponse")]
		[System.ServiceModel.ServiceKnownType(typeof(System.Object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiycaWCF/ProgramLogin", ReplyAction="http://kactus/IKNmLiycaWCF/ProgramLoginResponse")]
		[System.ServiceModel.ServiceKnownType(typeof(System.Object[]))]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiycaWCF/Generic", ReplyAction="http://kactus/IKNmLiycaWCF/GenericResponse")]
		[System.ServiceModel.ServiceKnownType(typeof(System.Object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiycaWCF/BuscarFechaServidor", ReplyAction="http://kactus/IKNmLiycaWCF/BuscarFechaServidorResponse")]
        System.DateTime BuscarFechaServidor();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiycaWCF/ActualizarSalidas", ReplyAction="http://kactus/IKNmLiycaWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiycaWCF/BuscarPathProgramaArreglo", ReplyAction="http://kactus/IKNmLiycaWCF/BuscarPathProgramaArregloResponse")]
		[System.ServiceModel.ServiceKnownType(typeof(System.Object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiycaWCF/GenerarRMT", ReplyAction="http://kactus/IKNmLiycaWCF/GenerarRMTResponse")]
		[System.ServiceModel.ServiceKnownType(typeof(System.Object[]))]
        int GenerarRMT(object[] pDataIN);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiycaWCF/AsignaEmpresa", ReplyAction="http://kactus/IKNmLiycaWCF/AsignaEmpresaResponse")]
		[System.ServiceModel.ServiceKnownType(typeof(System.Object[]))]
        void AsignaEmpresa(object[] pDataIN);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiycaWCF/EjecutarSQL", ReplyAction="http://kactus/IKNmLiycaWCF/EjecutarSQLResponse")]
		[System.ServiceModel.ServiceKnownType(typeof(System.Object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmLiycaWCF/EnviarCorreo", ReplyAction="http://kactus/IKNmLiycaWCF/EnviarCorreoResponse")]
		[System.ServiceModel.ServiceKnownType(typeof(System.Object[]))]
        int EnviarCorreo(object[] pDataIn, out object[] pDataOut, out string pStError);
    }
}
