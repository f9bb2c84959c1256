/*
 * Declares the COM interface for the bridge's setup, login and custom service operations. Each
 * method mirrors one in the service contract but takes arrays as plain object so that COM variants
 * can be passed in.
 */
namespace KactusServiceClient
{
    using System;
	using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("BEAEB819-9D63-44FF-9467-0FC2CFD07F4D")]
    public interface IComServiceBridge
    {
		/// <summary>
		/// Has to be called before the other methods, because it creates the channel they use.
		/// </summary>
		void Set_Appserver(string valueA, string valueB);

		int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);

		int Generic(object pDataIN, out object pDataOUT);

		DateTime BuscarFechaServidor();

		void ActualizarSalidas(string pStCodProg);

		void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);

		int GenerarRMT(object pDataIN);

		void AsignaEmpresa(object pDataIN);

		int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);

		int EnviarCorreo(object pDataIn, out object pDataOut, out string pStError);
    }
}
