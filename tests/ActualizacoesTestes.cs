using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Threading;
using Xunit;

using ServicoActualizacoes;

namespace ActualizaAplicacoesNET.Tests
{
    /// <summary>
    /// Os trabalhos da biblioteca, como uma aplicação os chama, contra o stand-in do serviço local
    /// e a partilha \\127.0.0.1\JALRIDOR_ActualizacoesServer (MONO_IOMAP=all)
    /// </summary>
    public class ActualizacoesTestes : IDisposable
    {
        private const string Partilha = "/127.0.0.1/JALRIDOR_ActualizacoesServer";

        private Ambiente m_ambiente = new Ambiente();
        private ServicoLocal m_servico;
        /// <summary>
        /// This timer ticks only through a message loop on this thread, so the handler set in
        /// Responde can run only while the library's modal dialog is pumping messages.
        /// </summary>
        private System.Windows.Forms.Timer m_timer = new System.Windows.Forms.Timer();
        private string m_programa = null;

        public ActualizacoesTestes()
        {
            int porta = Ambiente.PortaLivre();
            m_ambiente.EscreveDefinicoes(porta.ToString());
            Directory.CreateDirectory(Partilha);
            m_servico = new ServicoLocal(porta, Partilha);
            m_servico.Iniciar();
        }

        public void Dispose()
        {
            m_timer.Dispose();
            m_servico.Parar();
            Directory.Delete("/127.0.0.1", true);
            m_ambiente.Dispose();
        }

        /// <summary>
        /// Põe este assembly (FileVersion 1.10.1000.0) na partilha com o nome dado
        /// </summary>
        private void NaPartilha(string ficheiro)
        {
            // File.Copy without overwrite throws on a name already in the share; each test starts
            // with an empty share because Dispose deletes it.
            File.Copy(typeof(ActualizacoesTestes).Assembly.Location, Path.Combine(Partilha, ficheiro));
        }

        private ActualizaAplicacoes Aplicacao(string versao)
        {
            ActualizaAplicacoes actualiza = new ActualizaAplicacoes();
            Assert.True(actualiza.Init(Path.Combine(m_ambiente.Pasta, "Contabilidade.exe"), versao, "/auto"));
            return actualiza;
        }

        /// <summary>
        /// Quando o diálogo abrir, guarda o programa que mostra e carrega no link dado
        /// </summary>
        private void Responde(string link)
        {
            m_timer.Interval = 100;
            // The timer stops before the click so the link fires once; OnLinkClicked is protected,
            // hence the reflection call with the label's first link.
            m_timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form is formUpdates)
                    {
                        m_timer.Stop();
                        m_programa = form.Controls["labelPrograma"].Text;
                        LinkLabel linklabel = (LinkLabel)form.Controls[link];
                        typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                            .Invoke(linklabel, new object[] { new LinkLabelLinkClickedEventArgs(linklabel.Links[0]) });
                        return;
                    }
                }
            };
            m_timer.Start();
        }

        /// <summary>
        /// Espera até um segundo que o serviço receba um pedido começado por prefixo
        /// </summary>
        private bool Pedido(string prefixo)
        {
            // Twenty tries of 50 ms give the one second; the lock is the same one the service
            // thread takes when it adds requests.
            for (int i = 0; i < 20; i++)
            {
                lock (m_servico.Pedidos)
                {
                    if (m_servico.Pedidos.Exists(p => p.StartsWith(prefixo)))
                    {
                        return true;
                    }
                }
                Thread.Sleep(50);
            }
            return false;
        }

        [Theory]
        [InlineData("1.9.0.0", true)]
        [InlineData("1.10.999.0", true)]
        [InlineData("1.10.1000.0", false)]
        public void VerificaNovasActualizacoesComparaComAVersaoDoServico(string versao, bool esperado)
        {
            NaPartilha("Contabilidade.exe");
            // Each flag starts opposite to its expected value, so the asserts fail unless the call
            // writes both.
            bool exe = !esperado;
            bool wact = true;

            Aplicacao(versao).VerificaNovasActualizacoes(ref exe, ref wact);

            Assert.Equal(esperado, exe);
            Assert.False(wact);
        }

        [Fact]
        public void VerificaNovasActualizacoesDetectaONovoWactualizacoes()
        {
            NaPartilha("Contabilidade.exe");
            NaPartilha("wactualizacoes.exe");
            bool exe = true;
            bool wact = false;

            Aplicacao("1.10.1000.0").VerificaNovasActualizacoes(ref exe, ref wact);

            Assert.False(exe);
            Assert.True(wact);
        }

        [Fact]
        public void VerificaNovasActualizacoesSemServicoNaoEncontraNada()
        {
            NaPartilha("Contabilidade.exe");
            NaPartilha("wactualizacoes.exe");
            // With the service stopped, both flags must come back false, so a failed connection
            // reads as no update.
            m_servico.Parar();
            bool exe = true;
            bool wact = true;

            Aplicacao("1.9.0.0").VerificaNovasActualizacoes(ref exe, ref wact);

            Assert.False(exe);
            Assert.False(wact);
        }

        [Theory]
        [InlineData("linkActualizar", true)]
        [InlineData("linkCancelar", false)]
        public void ProcessaUpdatesPedeANovaAplicacaoSoSeConfirmada(string link, bool esperado)
        {
            NaPartilha("Contabilidade.exe");
            Responde(link);

            Assert.Equal(esperado, Aplicacao("1.9.0.0").ProcessaUpdates(true, false));
            Assert.Equal("Contabilidade", m_programa);
            // Init got Pasta/Contabilidade.exe and "/auto", so the request names the file, its
            // folder and the arguments; after Cancelar none arrives within the second.
            Assert.Equal(esperado, Pedido(String.Format("GETFIL:Contabilidade.exe;{0};/auto", m_ambiente.Pasta)));
        }

        [Fact]
        public void ProcessaUpdatesPedeONovoWactualizacoes()
        {
            NaPartilha("wactualizacoes.exe");
            Responde("linkActualizar");

            // A confirmed support update still returns false, and the dialog shows the service
            // name padded with spaces.
            Assert.False(Aplicacao("1.10.0.0").ProcessaUpdates(false, true));
            Assert.Equal(" Serviço de Actualizações ", m_programa);
            Assert.True(Pedido("GETFIA:wactualizacoes.exe;"));
        }
    }
}
