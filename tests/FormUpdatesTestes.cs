/*
 * Builds two formUpdates dialogs for the same program, one with the second argument false and one
 * with it true. It checks the label text each one shows and that the background image matches the
 * client area in size.
 */
using System.Windows.Forms;
using Xunit;

using ActualizaAplicacoesNET;

namespace ActualizaAplicacoesNET.Tests
{
    public class FormUpdatesTestes
    {
        [Fact]
        public void MostraOProgramaAActualizarSobreOFundo()
        {
            using (formUpdates formexe = new formUpdates("Contabilidade", false, true))
            using (formUpdates formsuporte = new formUpdates("Contabilidade", true, true))
            {
                Assert.Equal("Contabilidade", formexe.Controls["labelPrograma"].Text);
                Assert.Equal(" Serviço de Actualizações ", formsuporte.Controls["labelPrograma"].Text);
                Assert.NotNull(formexe.BackgroundImage);
                Assert.Equal(formexe.ClientSize, formexe.BackgroundImage.Size);
            }
        }
    }
}
