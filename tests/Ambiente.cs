using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using Xunit;

// As variáveis de ambiente e a partilha são do processo todo
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ActualizaAplicacoesNET.Tests
{
    /// <summary>
    /// Pasta temporária a fazer de LocalApplicationData (no mono segue XDG_DATA_HOME)
    /// </summary>
    public class Ambiente : IDisposable
    {
        public string Pasta = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public Ambiente()
        {
            Directory.CreateDirectory(Pasta);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Pasta);
        }

        /// <summary>
        /// Escreve as definições do cliente na forma do ficheiro distribuído, com outra portlocal
        /// </summary>
        public void EscreveDefinicoes(string portlocal)
        {
            XmlDocument xdoc = new XmlDocument();
            xdoc.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ActualizacoesCliCfg.xml"));
            xdoc.SelectSingleNode("configuracao/portlocal").InnerText = portlocal;

            string pasta = Path.Combine(Pasta, "JALRIDOR", "Actualizacoes");
            Directory.CreateDirectory(pasta);
            xdoc.Save(Path.Combine(pasta, "ActualizacoesCliCfg.xml"));
        }

        public static int PortaLivre()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int porta = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return porta;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
            Directory.Delete(Pasta, true);
        }
    }
}
