using System;
using System.Collections.Generic;

namespace de.BrileTia.Registrierung
{
    /// <summary>The registration data of one product on one machine.</summary>
    public interface IRegFormData
    {
        string Adresse { get; }
        long? DeviceID { get; }
        string EMail { get; }
        string Firma { get; }
        string IP { get; }
        uint Kundennummer { get; }
        bool LasReadResult { get; }
        List<string> LastModules { get; }
        int MaxTageOhneInternet { get; }
        string Name { get; }
        string PLZOrt { get; }
        bool RDPSession { get; }
        string RoherSystemschluessel { get; }
        string Softwarename { get; }
        string Standort { get; }
        string Systemschluessel { get; }
        int TageOhneInternet { get; }
        string Telefon { get; }
        string Username { get; }
        string Version { get; }
    }

    /// <summary>A registration form stored on this machine.</summary>
    public interface IRegForm : IRegFormData
    {
        void CopyValuesToThis(IRegFormData source);
        void Delete();
        string GetSettingDirectory();
        void Write();
    }

    public enum Status
    {
        OK = 0,
        /// <summary>Not valid, but within the days allowed without the licence server.</summary>
        Soft = 1,
        Deleted = 2,
        MissingData = 3,
        /// <summary>The licence server could not be reached.</summary>
        WebError = 4,
        Expired = 5,
        LokaleIniNichtErstellt = 6
    }

    /// <summary>The result of a registration check.</summary>
    public class StatusResponse
    {
        public StatusResponse(Status status, Exception exception = null, IReadOnlyCollection<string> modules = null)
        {
            Status = status;
            Exception = exception;
            Modules = modules;
        }

        public Status Status { get; }
        public Exception Exception { get; }
        public IRegForm Form { get; set; }
        /// <summary>The licensed modules; null when none were loaded.</summary>
        public IReadOnlyCollection<string> Modules { get; }

        public static StatusResponse FromStatus(Status status)
        {
            return new StatusResponse(status);
        }

        public override string ToString()
        {
            return Status + (Exception == null ? "" : " (" + Exception.Message + ")");
        }
    }
}
