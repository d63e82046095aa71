/*
 * Checks that Init reports whether it could use the client settings. A numeric portlocal gives
 * true, while a non-numeric one or no settings file gives false. Each case gets its own temporary
 * data folder.
 */
using Xunit;

namespace ActualizaAplicacoesNET.Tests
{
    public class InitTestes
    {
        [Theory]
        [InlineData("8400", true)]
        [InlineData("porta", false)]
        [InlineData(null, false)]
        public void InitDevolveSeLeuAsDefinicoes(string portlocal, bool esperado)
        {
            using (Ambiente ambiente = new Ambiente())
            {
                // Sem portlocal não há ficheiro de definições
                if (portlocal != null)
                {
                    ambiente.EscreveDefinicoes(portlocal);
                }

                Assert.Equal(esperado, new ActualizaAplicacoes().Init("/opt/Contabilidade/Contabilidade.exe", "1.0.0.0", ""));
            }
        }
    }
}
