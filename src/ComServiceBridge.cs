/*
 * Exposes a remote WCF service to COM clients. Each public method converts COM variant arguments
 * to the contract's types, forwards the call over the one channel held in `com`, and turns
 * failures into COMException. Set_Appserver has to run first, because `com` is null until it does;
 * ProgramLogin then logs in and saves its input. After a link error or timeout, several methods
 * call InicializaServer, which rebuilds the channel and replays the saved login, then repeat the
 * call once. Dispose releases the channel.
 */
namespace KactusServiceClient
{
    using System;
	using KactusServiceClient.ServiceReference;
	using System.Runtime.InteropServices;
	using System.ServiceModel;

    /// <summary>
    /// Registers the class for COM under this GUID and ProgId. AutoDual generates a class interface
    /// exposing every public method, including those from Midas.IAppServer.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("862C81AE-03A7-473C-953D-DEC8B54FBF59")]
	[ProgId("KNmLiycaBD.KNmLiyca")]
    public class ComServiceBridge: IComServiceBridge, Midas.IAppServer, IDisposable
    {
		/// <summary>
		/// The channel every call goes through. It is null until Set_Appserver runs and is replaced
		/// on each reconnect, so never keep a copy of it elsewhere.
		/// </summary>
		IKactusServiceContract com;
		/// <summary>
		/// Login input saved by ProgramLogin so that InicializaServer can log in again with the
		/// same data.
		/// </summary>
		object               g_data_in;
		/// <summary>
		/// Output slots for the login that InicializaServer replays; g_Txterror becomes the
		/// COMException message when that login returns 1.
		/// </summary>
		object               g_data_out;
		string               g_Txterror;
		/// <summary>
		/// Arguments of the last Set_Appserver call, reused to rebuild the channel.
		/// </summary>
		string               g_valueA;
		string               g_valueB;
		/// <summary>
		/// Appended after the exception type name when a timeout or link error is reported to the
		/// caller instead of retried.
		/// </summary>
		string               InactivityMessage = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

		/// <summary>
		/// A null reply is replaced by DBNull.Value before it goes back to COM.
		/// </summary>
		public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
			try
			{
				return com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData) ?? DBNull.Value;
			}
			catch (FaultException fe)
			{
				// FaultException derives from CommunicationException, so this clause has to stay
				// first. An error the service itself reported is rethrown here rather than handled
				// as a broken link that calls for a reconnect.
				throw new System.Runtime.InteropServices.COMException(fe.Message);
			}
			catch (CommunicationException)
			{
				// InicializaServer throws COMException if the replayed login returns 1. The
				// repeated call sits outside the try, so if it fails too, its exception reaches
				// the caller as it is.
				InicializaServer();
				return com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData) ?? DBNull.Value;
			}
			catch (TimeoutException)
			{
				InicializaServer();
				return com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData) ?? DBNull.Value;
			}
			catch (Exception oException)
			{
				// Any other error, including a call made while `com` is still null, is reported
				// with the exception type name in front of its message.
				throw new System.Runtime.InteropServices.COMException(oException.GetType().FullName + oException.Message);
			}
		}

		public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
			object[]     aux;
			object       Result;

			if (CommandText == null)
				CommandText = "";

			// A DBNull Params becomes "", which the next step wraps, so the service receives {""}.
			if (Params is System.DBNull)
	            Params = "";

			// An object[] is passed through unchanged; any other value is wrapped in a one-element
			// array, so Params = 7 gives aux = {7}.
			if (Params is object[] && !(Params is System.DBNull))
		        aux = (object[])Params;
	        else
			{
				aux = new object[1];
		        aux[0] = Params;
		    }

			try
			{
				Result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref aux, ref OwnerData);
				// After the call the caller's Params is reset to "", and whatever the service
				// wrote back into aux is not copied into it.
				Params = "";
				return Result;
			}
			catch (FaultException fe)
			{
				throw new System.Runtime.InteropServices.COMException(fe.Message);
			}
			catch (CommunicationException)
			{
				InicializaServer();
				Result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref aux, ref OwnerData);
				Params = "";
				return Result;
			}
			catch (TimeoutException)
			{
				InicializaServer();
				Result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref aux, ref OwnerData);
				Params = "";
				return Result;
			}
			catch (Exception oException)
			{
				throw new System.Runtime.InteropServices.COMException(oException.GetType().FullName + oException.Message);
			}
		}
        
		public object AS_DataRequest(string ProviderName, object Data)
        {
			object[]     aux;
            
			// This cast runs before the try, so a Data that is neither DBNull nor object[] throws
			// InvalidCastException to the caller unconverted. DBNull is sent as {""}.
			if (!(Data is System.DBNull))
				aux = (object[]) Data;
	        else
			{
		        aux = new object[1];
			    aux[0] = "";
			}
			try
			{
				return com.AS_DataRequest(ProviderName, aux);
			}
			catch (FaultException fe)
			{
				throw new System.Runtime.InteropServices.COMException(fe.Message);
			}
			catch (CommunicationException)
			{
				InicializaServer();
				return com.AS_DataRequest(ProviderName, aux);
			}
			catch (TimeoutException te)
			{
				// Unlike AS_ApplyUpdates and AS_GetRecords, a timeout here is not retried; the
				// caller gets the type name followed by InactivityMessage.
				throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + InactivityMessage);
			}
			catch (Exception oException)
			{
				throw new System.Runtime.InteropServices.COMException(oException.GetType().FullName + oException.Message);
			}
		}

		/// <summary>
		/// AS_GetProviderNames, AS_GetParams and AS_RowRequest reconnect and retry only on link
		/// errors; timeouts end in COMException.
		/// </summary>
		public object AS_GetProviderNames()
		{
			try
			{
				return com.AS_GetProviderNames();
			}
			catch (FaultException fe)
			{
				throw new System.Runtime.InteropServices.COMException(fe.Message);
			}
			catch (CommunicationException)
			{
				InicializaServer();
				return com.AS_GetProviderNames();
			}
			catch (TimeoutException te)
			{
				throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + InactivityMessage);
			}
			catch (Exception oException)
			{
				throw new System.Runtime.InteropServices.COMException(oException.GetType().FullName + oException.Message);
			}
		}

		public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
			try
			{
				return com.AS_GetParams(ProviderName, ref OwnerData);
			}
			catch (FaultException fe)
			{
				throw new System.Runtime.InteropServices.COMException(fe.Message);
			}
			catch (CommunicationException)
			{
				InicializaServer();
				return com.AS_GetParams(ProviderName, ref OwnerData);
			}
			catch (TimeoutException te)
			{
				throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + InactivityMessage);
			}
			catch (Exception oException)
			{
				throw new System.Runtime.InteropServices.COMException(oException.GetType().FullName + oException.Message);
			}
		}

		public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
		{
			try
			{
				return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
			}
			catch (FaultException fe)
			{
				throw new System.Runtime.InteropServices.COMException(fe.Message);
			}
			catch (CommunicationException)
			{
				InicializaServer();
				return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
			}
			catch (TimeoutException te)
			{
				throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + InactivityMessage);
			}
			catch (Exception oException)
			{
				throw new System.Runtime.InteropServices.COMException(oException.GetType().FullName + oException.Message);
			}
		}

		/// <summary>
		/// Never reconnects. Link errors surface with their own message, and timeouts with
		/// InactivityMessage.
		/// </summary>
		public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
		{
			try
			{
				com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
			}
			catch (FaultException fe)
			{
				throw new System.Runtime.InteropServices.COMException(fe.Message);
			}
			catch (CommunicationException ce)
			{
				throw new System.Runtime.InteropServices.COMException(ce.Message);
			}
			catch (TimeoutException te)
			{
				throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + InactivityMessage);
			}
			catch (Exception oException)
			{
				throw new System.Runtime.InteropServices.COMException(oException.GetType().FullName + oException.Message);
			}
		}

		/// <summary>
		/// Only a return of 1 counts as a failed login. ProgramLogin returns 0 after its own link
		/// error or timeout, so in that case nothing is thrown and the caller's retry goes ahead on
		/// the new channel.
		/// </summary>
		private void InicializaServer()
		{
			Set_Appserver(g_valueA, g_valueB);
			if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
				throw new System.Runtime.InteropServices.COMException(g_Txterror);
		}
		public void Set_Appserver(string valueA, string valueB)
		{
			g_valueA = valueA;
			g_valueB = valueB;
			// A new channel replaces the previous one, which is aborted: after a link error it
			// cannot be closed.
			IKactusServiceContract previous = com;
			// The new channel is built before the old one is aborted. If construction throws,
			// `com` still holds the old channel, even though g_valueA and g_valueB already hold
			// the new values.
			com = new KactusDiscovery.ServiceWrapper<IKactusServiceContract>(valueA, valueB).Channel;
			if (previous != null)
				((System.ServiceModel.IClientChannel)previous).Abort();
		}

		public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
		{
			try
			{
				// Saved before the cast, so even input that fails the cast is what
				// InicializaServer replays later.
				g_data_in = p_data_in;
				object[] pDataIN = (object[])p_data_in;
				object[] pDataOUT;
				int ret = com.ProgramLogin(pDataIN, out pDataOUT, out p_txtError);
				p_data_out = pDataOUT;
				return ret;
			}
			catch (FaultException fe)
			{
				throw new System.Runtime.InteropServices.COMException(fe.Message);
			}
			catch (CommunicationException ce)
			{
				// Link errors and timeouts are not thrown: the caller gets 0, a boxed 0 as data,
				// and the exception message as the error text.
				p_data_out = 0;
				p_txtError = ce.Message;
				return 0;
			}
			catch (TimeoutException te)
			{
				p_data_out = 0;
				p_txtError = te.Message;
				return 0;
			}
			catch (Exception oException)
			{
				throw new System.Runtime.InteropServices.COMException(oException.Message);
			}
		}

		public int Generic(object pDataIN, out object pDataOUT)
		{
			object[] pDataINt;
			// DBNull input is sent as {""}. The cast in the else branch runs outside the try, so a
			// wrong type is not converted to COMException.
			if (pDataIN is System.DBNull)
			{
				pDataINt = new object[1];
				pDataINt[0] = "";
			}
			else
			{
				pDataINt = (object[])pDataIN;
			}
			try
			{
				object[] pDataOUTt;
				int ret = com.Generic(pDataINt, out pDataOUTt);
				pDataOUT = pDataOUTt;
				return ret;
			}
			catch (FaultException fe)
			{
				throw new System.Runtime.InteropServices.COMException(fe.Message);
			}
			catch (CommunicationException ce)
			{
				// Link errors are not retried here; they are reported like timeouts, with
				// InactivityMessage.
				throw new System.Runtime.InteropServices.COMException(ce.GetType().FullName + InactivityMessage);
			}
			catch (TimeoutException te)
			{
				throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + InactivityMessage);
			}
			catch (Exception oException)
			{
				throw new System.Runtime.InteropServices.COMException(oException.GetType().FullName + oException.Message);
			}
		}

		/// <summary>
		/// BuscarFechaServidor, ActualizarSalidas, BuscarPathProgramaArreglo, GenerarRMT,
		/// AsignaEmpresa and EnviarCorreo never reconnect; their messages put two spaces between
		/// the type name and the text.
		/// </summary>
		public DateTime BuscarFechaServidor()
		{
			try
			{
				return com.BuscarFechaServidor();
			}
			catch (FaultException fe)
			{
				throw new System.Runtime.InteropServices.COMException(fe.Message);
			}
			catch (CommunicationException ce)
			{
				throw new System.Runtime.InteropServices.COMException(ce.GetType().FullName + "  " + InactivityMessage);
			}
			catch (TimeoutException te)
			{
				throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + "  " + InactivityMessage);
			}
			catch (Exception oException)
			{
				throw new System.Runtime.InteropServices.COMException(oException.GetType().FullName + "  " + oException.Message);
			}
		}

		public void ActualizarSalidas(string pStCodProg)
		{
			try
			{
				com.ActualizarSalidas(pStCodProg);
			}
			catch (FaultException fe)
			{
				throw new System.Runtime.InteropServices.COMException(fe.Message);
			}
			catch (CommunicationException ce)
			{
				throw new System.Runtime.InteropServices.COMException(ce.GetType().FullName + "  " + InactivityMessage);
			}
			catch (TimeoutException te)
			{
				throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + "  " + InactivityMessage);
			}
			catch (Exception oException)
			{
				throw new System.Runtime.InteropServices.COMException(oException.GetType().FullName + "  " + oException.Message);
			}
		}

		public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
		{
			try
			{
				object[] pArrProgramat = (object[])pArrPrograma;
				object[] pDataOUTt;
				com.BuscarPathProgramaArreglo(pArrProgramat, pStParams, pStTipUsua, pStCodUsua, out pDataOUTt);
				pDataOUT = pDataOUTt;
			}
			catch (FaultException fe)
			{
				throw new System.Runtime.InteropServices.COMException(fe.Message);
			}
			catch (CommunicationException ce)
			{
				throw new System.Runtime.InteropServices.COMException(ce.GetType().FullName + "  " + InactivityMessage);
			}
			catch (TimeoutException te)
			{
				throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + "  " + InactivityMessage);
			}
			catch (Exception oException)
			{
				throw new System.Runtime.InteropServices.COMException(oException.GetType().FullName + "  " + oException.Message);
			}
		}

		public int GenerarRMT(object pDataIN)
		{
			try
			{
				object[] pDataINt = (object[])pDataIN;
				return com.GenerarRMT(pDataINt);
			}
			catch (FaultException fe)
			{
				throw new System.Runtime.InteropServices.COMException(fe.Message);
			}
			catch (CommunicationException ce)
			{
				throw new System.Runtime.InteropServices.COMException(ce.GetType().FullName + "  " + InactivityMessage);
			}
			catch (TimeoutException te)
			{
				throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + "  " + InactivityMessage);
			}
			catch (Exception oException)
			{
				throw new System.Runtime.InteropServices.COMException(oException.GetType().FullName + "  " + oException.Message);
			}
		}

		public void AsignaEmpresa(object pDataIN)
		{
			try
			{
				object[] pDataINt = (object[])pDataIN;
				com.AsignaEmpresa(pDataINt);
			}
			catch (FaultException fe)
			{
				throw new System.Runtime.InteropServices.COMException(fe.Message);
			}
			catch (CommunicationException ce)
			{
				throw new System.Runtime.InteropServices.COMException(ce.GetType().FullName + "  " + InactivityMessage);
			}
			catch (TimeoutException te)
			{
				throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + "  " + InactivityMessage);
			}
			catch (Exception oException)
			{
				throw new System.Runtime.InteropServices.COMException(oException.GetType().FullName + "  " + oException.Message);
			}
		}

		/// <summary>
		/// Retries once after a reconnect on a link error or timeout. Each handler casts the input
		/// again because the compiler does not treat the assignment made inside the try as definite
		/// in the catch.
		/// </summary>
		public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
		{
			object[] pDataINt;
			object[] pDataOUTt;
			int ret;
			try
			{
				pDataINt = (object[])pDataIN;
				ret = com.EjecutarSQL(pDataINt, out pDataOUTt, out pStError);
				pDataOUT = pDataOUTt;
				return ret;
			}
			catch (FaultException fe)
			{
				throw new System.Runtime.InteropServices.COMException(fe.Message);
			}
			catch (CommunicationException)
			{
				InicializaServer();
				pDataINt = (object[])pDataIN;
				ret = com.EjecutarSQL(pDataINt, out pDataOUTt, out pStError);
				pDataOUT = pDataOUTt;
				return ret;
			}
			catch (TimeoutException)
			{
				InicializaServer();
				pDataINt = (object[])pDataIN;
				ret = com.EjecutarSQL(pDataINt, out pDataOUTt, out pStError);
				pDataOUT = pDataOUTt;
				return ret;
			}
			catch (Exception oException)
			{
				throw new System.Runtime.InteropServices.COMException(oException.GetType().FullName + "  " + oException.Message);
			}
		}

		public int EnviarCorreo(object pDataIn, out object pDataOut, out string pStError)
		{
			try
			{
				object[] pDataInt = (object[])pDataIn;
				object[] pDataOutt;
				int ret = com.EnviarCorreo(pDataInt, out pDataOutt, out pStError);
				pDataOut = pDataOutt;
				return ret;
			}
			catch (FaultException fe)
			{
				throw new System.Runtime.InteropServices.COMException(fe.Message);
			}
			catch (CommunicationException ce)
			{
				throw new System.Runtime.InteropServices.COMException(ce.GetType().FullName + "  " + InactivityMessage);
			}
			catch (TimeoutException te)
			{
				throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + "  " + InactivityMessage);
			}
			catch (Exception oException)
			{
				throw new System.Runtime.InteropServices.COMException(oException.GetType().FullName + "  " + oException.Message);
			}
		}

		/// <summary>
		/// A faulted channel cannot be closed, since Close would throw, so it is aborted; otherwise
		/// Close ends the session normally.
		/// </summary>
		public void Dispose()
		{
			if (com == null)
				return;

			if (((System.ServiceModel.IClientChannel)com).State == CommunicationState.Faulted)
				((System.ServiceModel.IClientChannel)com).Abort();
			else
				((System.ServiceModel.IClientChannel)com).Close();
		}
    }
}
