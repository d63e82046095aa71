/*
 * Runs one update cycle for the running program. It passes its own assembly path, its FileVersion
 * and its arguments joined by spaces to Init. It then asks which updates are pending and hands
 * both answers to ProcessaUpdates, printing each result.
 */
using System;
using System.Diagnostics;

using ActualizaAplicacoesNET;

namespace ExemploActualizacoes
{
    /// <summary>
    /// Exemplo: a parte de uma aplicação que se actualiza pelo serviço local
    /// </summary>
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string appfilename = typeof(Program).Assembly.Location;
            string appversion = FileVersionInfo.GetVersionInfo(appfilename).FileVersion;
            bool exe = false;
            bool wact = false;

            ActualizaAplicacoes actualiza = new ActualizaAplicacoes();
            Console.WriteLine("Init: {0}", actualiza.Init(appfilename, appversion, String.Join(" ", args)));

            // exe and wact start false and come back set through ref, and ProcessaUpdates gets
            // them as found.
            actualiza.VerificaNovasActualizacoes(ref exe, ref wact);
            Console.WriteLine("Nova versão da aplicação: {0}", exe);
            Console.WriteLine("Nova versão do wactualizacoes: {0}", wact);

            Console.WriteLine("ProcessaUpdates: {0}", actualiza.ProcessaUpdates(exe, wact));
        }
    }
}
