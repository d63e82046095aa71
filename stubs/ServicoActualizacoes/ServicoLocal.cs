// Stand-in simples do serviço local de actualizações: o serviço real é um programa à parte, que não
// se pode ter aqui. Responde aos pedidos da biblioteca a partir de uma pasta que faz de partilha
// (\\ipaddress\JALRIDOR_ActualizacoesServer); não instala nem reinicia aplicações.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Serialization;

using ActualizaAplicacoesNET;

namespace ServicoActualizacoes
{
    /// <summary>
    /// Serviço local: uma mensagem por ligação, "COMANDO:campo;campo;..."
    /// </summary>
    public class ServicoLocal
    {
        private TcpListener m_listener;
        private string m_partilha = "";
        // FileVersion do último ficheiro entregue com GETFIA
        private string m_versaoentregue = null;

        /// <summary>
        /// Pedidos recebidos, pela ordem de chegada
        /// </summary>
        public List<string> Pedidos = new List<string>();

        public ServicoLocal(int porta, string partilha)
        {
            m_partilha = partilha;
            m_listener = new TcpListener(IPAddress.Loopback, porta);
        }

        /// <summary>
        /// Argumentos: porta e pasta da partilha
        /// </summary>
        public static void Main(string[] args)
        {
            ServicoLocal servico = new ServicoLocal(Convert.ToInt32(args[0]), args[1]);
            servico.Iniciar();
            Console.WriteLine("À escuta em 127.0.0.1:{0}, partilha {1}", args[0], args[1]);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Iniciar()
        {
            m_listener.Start();
            Thread thread = new Thread(Servir);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Parar()
        {
            m_listener.Stop();
        }

        private void Servir()
        {
            while (true)
            {
                Socket socket;
                try
                {
                    socket = m_listener.AcceptSocket();
                }
                catch
                {
                    // Parar fechou o listener
                    return;
                }

                try
                {
                    byte[] recebido = new byte[socket.ReceiveBufferSize];
                    int tamanho = socket.Receive(recebido);
                    string pedido = Encoding.Default.GetString(recebido, 0, tamanho);
                    Console.WriteLine(pedido);
                    lock (Pedidos)
                    {
                        Pedidos.Add(pedido);
                    }

                    byte[] resposta = Responde(pedido);
                    if (resposta != null)
                    {
                        socket.Send(resposta);
                    }
                }
                catch (Exception exp)
                {
                    Console.WriteLine("Erro: {0}", exp.Message);
                }

                socket.Close();
            }
        }

        private byte[] Responde(string pedido)
        {
            int separador = pedido.IndexOf(':');
            string comando = pedido.Substring(0, separador);
            string[] campos = pedido.Substring(separador + 1).Split(';');

            switch (comando)
            {
                case "GETVER":
                    FicheiroInformacao fi = Informacao(campos[0]);
                    if (Suporte("wactualizacoes.exe").status > 0)
                    {
                        fi.wactualizacoes = 1;
                    }
                    return Serializa(fi);

                case "GETSUP":
                    return Serializa(Suporte(campos[0]));

                case "GETFIA":
                    Directory.CreateDirectory(campos[1]);
                    File.Copy(Path.Combine(m_partilha, campos[0]), Path.Combine(campos[1], campos[0]), true);
                    m_versaoentregue = Informacao(campos[0]).ver;
                    break;

                case "GETFIL":
                    string destino = Path.Combine(campos[1], campos[0]);
                    File.Delete(destino);
                    File.Copy(Path.Combine(m_partilha, campos[0]), destino);
                    break;
            }

            return null;
        }

        /// <summary>
        /// Informação do ficheiro na partilha; status 0 quando não existe
        /// </summary>
        private FicheiroInformacao Informacao(string ficheiro)
        {
            FicheiroInformacao fi = new FicheiroInformacao();
            string caminho = Path.Combine(m_partilha, ficheiro);
            if (!File.Exists(caminho))
            {
                fi.exceptionerror = String.Format("Ficheiro não encontrado: {0}", caminho);
                return fi;
            }

            FileInfo info = new FileInfo(caminho);
            fi.status = 1;
            fi.name = ficheiro;
            fi.ver = FileVersionInfo.GetVersionInfo(caminho).FileVersion;
            fi.size = info.Length;
            fi.data = info.LastWriteTime;
            return fi;
        }

        /// <summary>
        /// Há suporte novo quando o ficheiro existe e a versão difere da última entregue
        /// </summary>
        private FicheiroInformacao Suporte(string ficheiro)
        {
            FicheiroInformacao fi = Informacao(ficheiro);
            if (fi.ver == m_versaoentregue)
            {
                fi.status = 0;
            }
            return fi;
        }

        private byte[] Serializa(FicheiroInformacao fi)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(FicheiroInformacao));
            MemoryStream stream = new MemoryStream();
            serializer.Serialize(stream, fi);
            return stream.ToArray();
        }
    }
}
