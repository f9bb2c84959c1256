// Stand-in for the WCF application server behind IKactusServiceContract, which can't be had here.
// It keeps everything in memory: the login and company per session, the rows per provider for all.
namespace KactusServer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using KactusServiceClient.ServiceReference;

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class KactusService : IKactusServiceContract
    {
        static readonly Dictionary<string, List<string>> Providers = new Dictionary<string, List<string>>();
        static readonly Dictionary<string, object[]> LastParams = new Dictionary<string, object[]>();
        string user;
        string company = "";

        void CheckLogin()
        {
            if (user == null)
                throw new FaultException("Not logged in");
        }

        static List<string> Rows(string providerName)
        {
            List<string> rows;
            if (!Providers.TryGetValue(providerName, out rows))
                throw new FaultException("Unknown provider " + providerName);
            return rows;
        }

        // Lists go back in object-typed slots as one string, since Mono's WCF sends no arrays there.
        static string Join(IEnumerable<object> items)
        {
            return string.Join("\n", items);
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            CheckLogin();
            lock (Providers)
            {
                if (!Providers.ContainsKey(ProviderName))
                    Providers[ProviderName] = new List<string>();
                Providers[ProviderName].AddRange(Convert.ToString(Delta).Split('\n'));
            }
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            CheckLogin();
            lock (Providers)
            {
                var rows = Rows(ProviderName).Where(r => r.StartsWith(CommandText, StringComparison.Ordinal));
                var answer = (Count == -1 ? rows : rows.Take(Count)).ToList();
                LastParams[ProviderName] = Params;
                RecsOut = answer.Count;
                return Join(answer);
            }
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            CheckLogin();
            lock (Providers)
                return Join(Rows(ProviderName).Where(r => Data.Contains(r)));
        }

        public object AS_GetProviderNames()
        {
            CheckLogin();
            lock (Providers)
                return Join(Providers.Keys);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            CheckLogin();
            lock (Providers)
            {
                Rows(ProviderName);
                object[] items;
                return LastParams.TryGetValue(ProviderName, out items) ? Join(items) : "";
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            CheckLogin();
            lock (Providers)
                return Join(Rows(ProviderName).Where(r => r.StartsWith(Convert.ToString(Row), StringComparison.Ordinal)));
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            CheckLogin();
            lock (Providers)
                Params = Rows(ProviderName).RemoveAll(r => r == CommandText);
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = new object[0];
            if (pDataIN.Length < 2 || string.IsNullOrEmpty(pDataIN[0] as string) || string.IsNullOrEmpty(pDataIN[1] as string))
            {
                pStError = "User and password are required";
                return 1;
            }
            user = (string)pDataIN[0];
            pDataOUT = new object[] { user };
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            CheckLogin();
            pDataOUT = new object[] { user, company }.Concat(pDataIN).ToArray();
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            CheckLogin();
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            CheckLogin();
            if (string.IsNullOrEmpty(pStCodProg))
                throw new FaultException("A program code is required");
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            CheckLogin();
            pDataOUT = pArrPrograma.Select(p => (object)(pStTipUsua + "/" + pStCodUsua + "/" + p)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            CheckLogin();
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            CheckLogin();
            company = Convert.ToString(pDataIN[0]);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            CheckLogin();
            pDataOUT = pDataIN;
            pStError = string.IsNullOrEmpty(pDataIN[0] as string) ? "The statement is empty" : "";
            return pStError == "" ? 0 : 1;
        }

        public int EnviarCorreo(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            CheckLogin();
            pDataOut = new object[] { pDataIn[0] };
            pStError = Convert.ToString(pDataIn[0]).Contains("@") ? "" : "The address has no '@'";
            return pStError == "" ? 0 : 1;
        }
    }

    public static class Program
    {
        public static ServiceHost Open(int port)
        {
            var host = new ServiceHost(typeof(KactusService));
            host.AddServiceEndpoint(typeof(IKactusServiceContract), new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:" + port + "/");
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            var host = Open(int.Parse(args[0]));
            Console.WriteLine("Stand-in application server listening on net.tcp://localhost:" + args[0] + "/");
            while (Console.ReadLine() != null) { }
            host.Close();
        }
    }
}
