namespace KactusServiceClient.Tests
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.ServiceModel;

    /// <summary>
    /// Starts the stand-in application server from stubs/ on a free port and points a bridge at
    /// it, as a COM client does with Set_Appserver.
    /// </summary>
    public abstract class ServerTest : IDisposable
    {
        protected readonly int Port;
        protected ServiceHost Host;
        protected readonly ComServiceBridge Bridge = new ComServiceBridge();
        protected object OwnerData;

        protected ServerTest()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Host = KactusServer.Program.Open(Port);
            Bridge.Set_Appserver("localhost", Port.ToString());
        }

        protected int Login(string user, string password, out object dataOut, out string error)
        {
            return Bridge.ProgramLogin(new object[] { user, password }, out dataOut, out error);
        }

        protected void Login()
        {
            object dataOut;
            string error;
            Login("ana", "secret", out dataOut, out error);
        }

        protected void Apply(string provider, params string[] rows)
        {
            int errorCount;
            foreach (var row in rows)
                Bridge.AS_ApplyUpdates(provider, row, 0, out errorCount, ref OwnerData);
        }

        protected object GetRecords(string provider, string commandText, ref object parameters)
        {
            int recsOut;
            return Bridge.AS_GetRecords(provider, -1, out recsOut, 0, commandText, ref parameters, ref OwnerData);
        }

        /// <summary>Drops every session: the server stops and starts again on the same port.</summary>
        protected void RestartServer()
        {
            Host.Close();
            Host = KactusServer.Program.Open(Port);
        }

        public void Dispose()
        {
            Host.Close();
        }
    }
}
