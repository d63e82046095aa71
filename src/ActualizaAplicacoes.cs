using System;
using System.Text;
using System.Windows.Forms;

using System.Net;
using System.Net.Sockets;
using System.Xml.Serialization;
using System.Xml;
using System.IO;

using System.Diagnostics;


namespace ActualizaAplicacoesNET
{
    /// <summary>
    /// Classe Pública
    /// Disponibiliza todas as funcionalidades a realizar
    /// </summary>
    public class ActualizaAplicacoes
    {
        /// <summary>
        /// Temporary folder path, sent only as a field of the GETFIA request.
        /// </summary>
        private string m_PathTempFiles = "";
        /// <summary>
        /// XML configuration file that Init reads for ipaddress, portlocal and timeout.
        /// </summary>
        private string m_XMLConfigFile = "";

        /// <summary>
        /// Loopback port that every request connects to; it stays zero until Init reads it
        /// successfully.
        /// </summary>
        private int m_portlocal;
        /// <summary>
        /// Receive timeout in milliseconds for the requests that wait for a reply; zero, its value
        /// before Init, means Receive waits without limit.
        /// </summary>
        private int m_timeout;

        /// <summary>
        /// Extra command line passed to the service in GETFIA and GETFIL requests.
        /// </summary>
        private string m_commandline = "";
        private string m_apppath = "";
        /// <summary>
        /// Executable name without extension; each request appends ".exe" to it.
        /// </summary>
        private string m_appfilename = "";
        /// <summary>
        /// Local version, compared against server versions by CheckParaActualizacao.
        /// </summary>
        private string m_appversion = "";
        /// <summary>
        /// Server address, used only to build the share path in ExisteUpdateEXE.
        /// </summary>
        private string m_ipaddress = "";

        /// <summary>
        /// Construtor por defeito
        /// </summary>  
        public ActualizaAplicacoes()
        {
            // Both paths are fixed subfolders of the current user's local application data folder,
            // built once per instance.
            m_PathTempFiles = String.Format("{0}\\{1}", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"JALRIDOR\Actualizacoes\Temp");
            m_XMLConfigFile = String.Format("{0}\\{1}", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"JALRIDOR\Actualizacoes\ActualizacoesCliCfg.xml");
        }

        /// <summary>
        /// Inicializador da biblioteca
        /// </summary>
        /// <param name="AppFilenameCompleto">Nome do executável da aplicação</param>
        /// <param name="AppVersion">Versão da aplicação</param>
        /// <param name="CommandLine">Linha de comandos para passar à aplicação ao actualizar</param>
        /// <returns>devolve TRUE em caso de sucesso</returns>
        /// 
        public bool Init(string AppFilenameCompleto, string AppVersion, string CommandLine)
        {
            // Each of the four steps fails on its own and clears bret, but later steps still run.
            bool bret = true;
            m_commandline = CommandLine;
            // For example "C:\Apps\Prog.exe" gives folder "C:\Apps" and name "Prog".
            m_apppath = Path.GetDirectoryName(AppFilenameCompleto);
            m_appfilename = Path.GetFileNameWithoutExtension(AppFilenameCompleto);
            m_appversion = AppVersion;


            XmlDocument xdoc = new XmlDocument();
            try
            {
                // A failed load does not return; the empty document makes every lookup below fail
                // as well.
                xdoc.Load(m_XMLConfigFile);
            }
            catch
            {
                bret = false;
            }

            XmlNode xnode;
            try
            {
                // A missing element makes SelectSingleNode return null, so InnerText throws and
                // the field keeps its previous value.
                xnode = xdoc.SelectSingleNode("configuracao/ipaddress");
                m_ipaddress = xnode.InnerText;
            }
            catch
            {
                bret = false;
            }

            try
            {
                xnode = xdoc.SelectSingleNode("configuracao/portlocal");
                // Non-numeric text such as "abc" throws FormatException, caught here, leaving the
                // port unchanged.
                m_portlocal = Convert.ToInt32(xnode.InnerText);
            }
            catch
            {
                bret = false;
            }

            try
            {
                xnode = xdoc.SelectSingleNode("configuracao/timeout");
                m_timeout = Convert.ToInt32(xnode.InnerText);
            }
            catch
            {
                bret = false;
            }

            // True only when the file loaded and all three values were read.
            return bret;
        }

        /// <summary>
        /// Testa se o serviço local responde
        /// </summary>
        /// <returns>TRUE se correu tudo bem</returns>
        private bool TestaSocket()
        {
            // Success only means that connecting and sending "TESTAR:" did not throw; no reply is
            // read.
            bool bret = true;

            IPAddress remoteIPAddress = IPAddress.Parse("127.0.0.1");
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.IP);          // usar em produção
            try
            {
                socket.Connect(remoteIPAddress, m_portlocal);
                if (socket.Connected)
                {
                    string sendstr = "TESTAR:";
                    byte[] enviado = System.Text.Encoding.Default.GetBytes(sendstr);
                    socket.Send(enviado);

                    // Disconnect(false) leaves the socket unusable, so a new one is created for
                    // every request.
                    socket.Disconnect(false);
                }

            }
            catch (Exception)
            {
                if (socket.Connected)
                {
                    socket.Disconnect(false);
                    socket.Close();
                }

                bret = false;
            }

            socket.Close();

            return bret;
        }

        /// <summary>
        /// Processa os updates
        /// </summary>
        /// <param name="exe">Se teve alteração no exe</param>
        /// <param name="wactualizacoes">Se teve alteração no wactualizacoes</param>
        /// <returns>Retorna o status da situação</returns>
        public bool ProcessaUpdates(bool exe, bool wactualizacoes)
        {
            // ret becomes true only when a GETFIL request is sent; sending only GETFIA leaves it
            // false.
            bool ret = false;
            bool suporte = false;
            bool eupd = false;

            // Each flag is rechecked against the service or server before anything is shown, so a
            // stale flag shows no form.
            if (wactualizacoes)
                suporte = ExisteUpdateSuporte("wactualizacoes");


            if(exe)
                eupd = ExisteUpdateEXE();

            if (eupd || suporte)
            {
                // The form only decides whether to continue; the requests below are sent only
                // after OK.
                formUpdates formu = new formUpdates(m_appfilename, suporte, eupd);
                if (formu.ShowDialog() == DialogResult.OK)
                {
                    // When both parts are updated, GETFIA is sent before GETFIL, each on its own
                    // connection.
                    if (suporte)
                    {
                        IPAddress remoteIPAddress = IPAddress.Parse("127.0.0.1");
                        Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.IP);          // usar em produção
                        try
                        {

                            socket.Connect(remoteIPAddress, m_portlocal);
                            if (socket.Connected)
                            {
                                // Fields are separated by ';', e.g.
                                // "GETFIA:wactualizacoes.exe;<temp folder>;Prog;C:\Apps;-x"; no
                                // reply is read.
                                string sendstr = String.Format("GETFIA:wactualizacoes.exe;{0};{1};{2};{3}", this.m_PathTempFiles, m_appfilename, m_apppath, m_commandline);
                                byte[] enviado = System.Text.Encoding.Default.GetBytes(sendstr);
                                socket.Send(enviado);

                                socket.Disconnect(false);
                            }

                        }
                        catch (Exception)
                        {
                            // A failed request is ignored; the GETFIL step below still runs.
                            if (socket.Connected)
                            {
                                socket.Disconnect(false);
                                socket.Close();
                            }
                        }

                        socket.Close();
                    }

                    if (eupd)
                    {

                        IPAddress remoteIPAddress = IPAddress.Parse("127.0.0.1");
                        Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.IP);          // usar em produção
                        try
                        {

                            socket.Connect(remoteIPAddress, m_portlocal);
                            if (socket.Connected)
                            {
                                // For example "GETFIL:Prog.exe;C:\Apps;-x" for an application at
                                // C:\Apps\Prog.exe started with "-x".
                                string sendstr = String.Format("GETFIL:{0}.exe;{1};{2}", m_appfilename, m_apppath, m_commandline);
                                byte[] enviado = System.Text.Encoding.Default.GetBytes(sendstr);

                                socket.Send(enviado);

                                socket.Disconnect(false);

                                ret = true;
                            }

                        }
                        catch (Exception)
                        {
                            if (socket.Connected)
                            {
                                socket.Disconnect(false);
                                socket.Close();
                            }
                        }

                        socket.Close();
                    }
                    
                }
                // The form is disposed whatever the dialog result.
                formu.Dispose();
            }


            return ret;

        }

        /// <summary>
        /// Verifica se Existe um Service/Suporte pedaço de update
        /// </summary>
        /// <returns>TRUE se existe</returns>
        private bool ExisteUpdateSuporte(string filename)
        {
            // filename is given without extension; ".exe" is appended in the request.
            bool ret = false;

            // Nome de Máquina
            string machinename = Environment.MachineName;

            IPAddress remoteIPAddress = IPAddress.Parse("127.0.0.1");
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.IP);          // usar em produção
            try
            {
                // Set before connecting, so a silent service makes Receive throw after m_timeout
                // ms; the catch then returns false.
                socket.ReceiveTimeout = m_timeout;
                socket.Connect(remoteIPAddress, m_portlocal);
                if (socket.Connected)
                {
                    // The reply is read until the service closes the connection, as it may arrive
                    // split across several reads.
                    string sendstr = String.Format("GETSUP:{0}.exe;{1}", filename, machinename);
                    byte[] enviado = System.Text.Encoding.Default.GetBytes(sendstr);
                    socket.Send(enviado);

                    // Chunks of up to the socket's receive buffer size are gathered in memory
                    // until Receive returns 0.
                    byte[] recebido = new byte[socket.ReceiveBufferSize];
                    MemoryStream stream = new MemoryStream();
                    int tamanho;
                    while ((tamanho = socket.Receive(recebido)) > 0)
                    {
                        stream.Write(recebido, 0, tamanho);
                    }
                    // Rewound so the serializer reads from the first byte.
                    stream.Position = 0;

                    // Deserializa	o recebido
                    XmlSerializer serializer = new XmlSerializer(typeof(FicheiroInformacao));
                    // A reply that is not a valid FicheiroInformacao document makes Deserialize
                    // throw, which is caught and gives false.
                    FicheiroInformacao fi = (FicheiroInformacao)serializer.Deserialize(stream);
                    // Only a positive status counts; the other fields of the reply are not read
                    // here.
                    if (fi.status > 0)
                    {
                        ret = true;
                    }
                    stream.Close();
                    stream.Dispose();

                    socket.Disconnect(false);
                }

            }
            catch (Exception)
            {
                if (socket.Connected)
                {
                    socket.Disconnect(false);
                    socket.Close();
                }
            }

            socket.Close();

            return ret;
        }

        /// <summary>
        /// Verifica se Existe Update no .EXE
        /// </summary>
        /// <returns>TRUE se existe</returns>
        private bool ExisteUpdateEXE()
        {
            bool ret = false;

            try
            {
                // The service probe gates the share access, so without a reachable local service
                // the file is never read.
                if (TestaSocket())
                {
                    // Builds the UNC path \\<ipaddress>\JALRIDOR_ActualizacoesServer\<app>.exe.
                    string pathfile = String.Format(@"\\{0}\{1}\{2}.exe", m_ipaddress, "JALRIDOR_ActualizacoesServer", m_appfilename);
                    try
                    {

                        // Reads the version resource of the server's copy through the share; a
                        // missing file throws and gives false.
                        FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(pathfile);
                        // A file without a version resource gives a null FileVersion, whose Split
                        // throws and is caught, leaving false.
                        if (CheckParaActualizacao(m_appversion, fvi.FileVersion))
                        {
                            ret = true;
                        }
                    }
                    catch (Exception)
                    {
                        ret = false;
                    }

                }
            }
            catch
            {
            }

            return ret;
        }

        /// <summary>
        /// Clears both flags first so any failure leaves them false, probes the service, then opens
        /// a second connection for a GETVER query such as "GETVER:Prog.exe;PC01" and sets the flags
        /// from the reply.
        /// </summary>
        public void VerificaNovasActualizacoes(ref bool exe, ref bool wact)
        {
            exe = false;
            wact = false;

            if (!TestaSocket())
            {
                exe = false;
                wact = false;
                return;
            }
            
            // Nome de Máquina
            string machinename = Environment.MachineName;

            IPAddress remoteIPAddress = IPAddress.Parse("127.0.0.1");
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.IP);          // usar em produção
            try 
            {
                socket.ReceiveTimeout = m_timeout;
                socket.Connect(remoteIPAddress, m_portlocal);
                if (socket.Connected)
                {
                    string sendstr = String.Format("GETVER:{0}.exe;{1}",m_appfilename, machinename);
                    byte[] enviado = System.Text.Encoding.Default.GetBytes(sendstr);
                    socket.Send(enviado);

                    byte[] recebido = new byte[socket.ReceiveBufferSize];
                    MemoryStream stream = new MemoryStream();
                    int tamanho;
                    while ((tamanho = socket.Receive(recebido)) > 0)
                    {
                        stream.Write(recebido, 0, tamanho);
                    }
                    stream.Position = 0;

                    // Deserializa	o recebido
                    XmlSerializer serializer = new XmlSerializer(typeof(FicheiroInformacao));
                    FicheiroInformacao fi = (FicheiroInformacao)serializer.Deserialize(stream);
                    // Neither flag is set unless status is positive.
                    if (fi.status > 0)
                    {
                        // Only the exact value 1 marks a support update.
                        if (fi.wactualizacoes == 1)
                        {
                            wact = true;
                        }

                        // wact is set before this check, so a reply whose ver is null throws here
                        // yet still leaves wact true and exe false.
                        if (CheckParaActualizacao(m_appversion, fi.ver))
                        {
                            exe = true;
                        }
                    }
                    stream.Close();
                    stream.Dispose();

                    socket.Disconnect(false);
                }

            }
            catch (Exception)
            {
                if (socket.Connected)
                {
                    socket.Disconnect(false);
                    socket.Close();
                }
            }

            socket.Close();
        }


        /// <summary>
        /// Verifica se há necessidade de Update, númericamente
        /// </summary>
        /// <returns>TRUE se corresponder a um Update</returns>
        private bool CheckParaActualizacao(string ver1, string ver2)
        {
            // True only when ver2, the server version, is greater than ver1, the local version;
            // equal or older gives false.
            bool ret = false;

            // Example: "1.2.3" and "1.10" become "000010000200003" and "0000100010", padded to
            // "000010001000000"; the second group "00002" is below "00010", so the result is true.
            string[] stversion = ver1.Split('.');
            string[] nversion = ver2.Split('.');

            StringBuilder sb = new StringBuilder();
            StringBuilder nb = new StringBuilder();

            foreach (string s in stversion)
            {
                // Five digits hold any version part (at most 65535), so the text comparison
                // matches the numbers.
                sb.Append(s.PadLeft(5, '0'));
            }

            foreach (string s in nversion)
            {
                nb.Append(s.PadLeft(5, '0'));
            }

            // With different part counts the shorter one is completed with zero parts, so "1.2"
            // and "1.2.0" are equal. Equal versions give false.
            int tamanho = Math.Max(sb.Length, nb.Length);
            // Both strings hold only digits, so the comparison follows digit order; a negative
            // result means ver1 sorts first.
            if (String.Compare(sb.ToString().PadRight(tamanho, '0'), nb.ToString().PadRight(tamanho, '0')) < 0)
            {
                ret = true;
            }

            return ret;
        }

    }
}
