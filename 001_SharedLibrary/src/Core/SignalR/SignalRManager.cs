using System.IO;
using System.Threading;
using BririDex.Shared.Core.WebServices;

namespace BririDex.Shared.Core.Communication.SignalR
{
    /// <summary>
    /// SignalRManager
    /// </summary>
    public class SignalRManager
    {
        /// <summary>
        /// Gets or sets the host URL.
        /// </summary>
        /// <value>
        /// The host URL.
        /// </value>
        public string                           HostUrl { get; set; }

        /// <summary>
        /// Gets or sets the name of the host hub.
        /// </summary>
        /// <value>
        /// The name of the host hub.
        /// </value>
        public string                           HostHubName { get; set; }

        /// <summary>
        /// Gets or sets the trace writer.
        /// </summary>
        /// <value>
        /// The m trace writer.
        /// </value>
        public TextWriter                       TraceWriter { get; set; }

        /// <summary>
        /// Gets or sets the signal r client.
        /// </summary>
        /// <value>
        /// The m signal r client.
        /// </value>
        protected SignalRClient                 m_oSignalRClient { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SignalRManager"/> class.
        /// </summary>
        public SignalRManager()
        {
        }

        /// <summary>
        /// Registers the client methods.
        /// </summary>
        protected virtual void RegisterClientMethods()
        {
        }

        /// <summary>
        /// Registers the event handlers.
        /// </summary>
        protected virtual void RegisterEventHandlers()
        {
        }

        /// <summary>
        /// Connects this instance.
        /// </summary>
        /// <returns></returns>
        public bool Connect()
        {
            bool                                bSuccess = false;

            try
            {
                if (m_oSignalRClient != null)
                {
                    m_oSignalRClient.Disconnect();
                    m_oSignalRClient = null;
                }

                m_oSignalRClient                    = new SignalRClient();
                m_oSignalRClient.HostUrl            = BaseService.ApplyServiceHost(HostUrl);
                m_oSignalRClient.HostHubName        = HostHubName;
                m_oSignalRClient.TraceWriter        = TraceWriter;

                RegisterClientMethods();
                RegisterEventHandlers();

                ThreadPool.QueueUserWorkItem(new WaitCallback(cb =>
                                {
                                    m_oSignalRClient.Connect();
                                }));

                bSuccess = true;
            }
            catch (System.Exception)
            {
            }

            return bSuccess;
        }

        /// <summary>
        /// Disconnects this instance.
        /// </summary>
        /// <returns></returns>
        public bool Disconnect()
        {
            bool                                bSuccess = false;

            try
            {
                if (m_oSignalRClient != null)
                {
                    ThreadPool.QueueUserWorkItem(new WaitCallback(cb =>
                                        {
                                            m_oSignalRClient.Disconnect();
                                        }));
                    bSuccess = true;
                }
            }
            catch (System.Exception)
            {
            }

            return bSuccess;
        }

        /// <summary>
        /// Resets this instance.
        /// Resets the automatic reconnect state.
        /// </summary>
        /// <returns></returns>
        public bool Reset()
        {
            bool                                bSuccess = false;

            try
            {
                if (m_oSignalRClient != null)
                {
                    ThreadPool.QueueUserWorkItem(new WaitCallback(cb =>
                    {
                        m_oSignalRClient.Reset();
                    }));
                    bSuccess = true;
                }
            }
            catch (System.Exception)
            {
            }

            return bSuccess;
        }

        /// <summary>
        /// Sends the specified s host method name.
        /// </summary>
        /// <param name="sHostMethodName">Name of the s host method.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        public bool Send(string sHostMethodName, params object[] args)
        {
            bool                                bSuccess = false;

            try
            {
                if (m_oSignalRClient != null)
                {
                    ThreadPool.QueueUserWorkItem(new WaitCallback(cb =>
                                    {
                                        m_oSignalRClient.Send(sHostMethodName, args);
                                    }));
                    bSuccess = true;
                }
            }
            catch (System.Exception)
            {
            }

            return bSuccess;
        }
    }
}
