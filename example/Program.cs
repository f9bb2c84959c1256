// Plays the COM client: it gets the bridge as ProgId KNmLiycaBD.KNmLiyca would hand it over
// (there is no COM here, so it creates ComServiceBridge directly) and calls it through its
// COM interfaces. Arguments: host port user password provider [row ...]
namespace Example
{
    using System;
    using KactusServiceClient;

    public static class Program
    {
        public static int Main(string[] args)
        {
            var bridge = new ComServiceBridge();
            IComServiceBridge client = bridge;
            Midas.IAppServer appServer = bridge;
            string provider = args[4];

            client.Set_Appserver(args[0], args[1]);
            object loginOut;
            string error;
            int login = client.ProgramLogin(new object[] { args[2], args[3] }, out loginOut, out error);
            Console.WriteLine("ProgramLogin: " + login + " " + error);
            if (login != 0)
                return 1;

            Console.WriteLine("BuscarFechaServidor: " + client.BuscarFechaServidor());
            object ownerData = null;
            int errorCount;
            for (int i = 5; i < args.Length; i++)
            {
                object result = appServer.AS_ApplyUpdates(provider, args[i], 0, out errorCount, ref ownerData);
                Console.WriteLine("AS_ApplyUpdates " + args[i] + ": " + (result is DBNull ? "null" : result) + ", " + errorCount + " errors");
            }

            object parameters = DBNull.Value;
            int recsOut;
            object records = appServer.AS_GetRecords(provider, -1, out recsOut, 0, null, ref parameters, ref ownerData);
            Console.WriteLine("AS_GetRecords: " + recsOut + " rows\n" + records);
            Console.WriteLine("AS_GetProviderNames: " + appServer.AS_GetProviderNames());
            bridge.Dispose();
            return 0;
        }
    }
}
