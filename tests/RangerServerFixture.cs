extern alias RangerServerApp;

using System;
using System.Linq;
using BririDex.Shared.Core.WebServices;
using Microsoft.AspNetCore.Builder;
using RangerServerApp::RangerServer;

namespace QuameFen.Tests
{
    /// <summary>
    /// Runs the Ranger server stand-in in the test process on a free 127.0.0.1 port; Use() points the app in this process at it.
    /// </summary>
    public sealed class RangerServerFixture : IDisposable
    {
        public RangerStore Store { get; } = RangerStore.Load();
        public string Url { get; }
        private readonly WebApplication m_oApp;

        public RangerServerFixture()
        {
            // Port 0 lets the system choose a free port; Urls gives the address actually bound
            // once the app has started.
            m_oApp = Program.Build(new[] { "--urls", "http://127.0.0.1:0" }, Store, true);
            // Started synchronously because a constructor can't await.
            m_oApp.StartAsync().GetAwaiter().GetResult();
            Url = m_oApp.Urls.First();
        }

        /// <summary>Sets RANGER_SERVICE_HOST to this server (other tests may point it elsewhere).</summary>
        public void Use() => Environment.SetEnvironmentVariable(BaseService.SERVICE_HOST_SETTING, Url);

        /// <summary>
        /// Stops the server when the tests using the fixture are done.
        /// </summary>
        public void Dispose() => m_oApp.DisposeAsync().AsTask().GetAwaiter().GetResult();
    }
}
