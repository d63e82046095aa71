/*
 * XmlSerializer fills these public fields from the local service's XML replies; the client reads
 * only status, ver and wactualizacoes.
 */
using System;


namespace ActualizaAplicacoesNET
{
    /// <summary>
    /// Informação actualização
    /// </summary>
    public class FicheiroInformacao
    {
        public int status;
        public string exceptionerror;
        public string name;
        public string ver;
        public long size;
        public DateTime data;
        public int suporte;
        public int wactualizacoes;
    }
}
