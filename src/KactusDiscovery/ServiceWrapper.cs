namespace KactusDiscovery
{
    using System.ServiceModel;

    /// <summary>
    /// Opens a channel of contract T to the application server at net.tcp://{valueA}:{valueB}/,
    /// valueA being its host name and valueB its port. The binding carries a session, which the
    /// contract requires, without Windows security.
    /// </summary>
    public class ServiceWrapper<T>
    {
		public T Channel;

		public ServiceWrapper(string valueA, string valueB)
		{
			var factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/"));
			Channel = factory.CreateChannel();
		}
    }
}
