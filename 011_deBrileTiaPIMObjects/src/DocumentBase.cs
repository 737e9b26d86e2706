/*
 * Maps a row of the Dokument table onto an IDObject. Each public property names its column in a
 * Mappable attribute. Every setter except the stream's stores the value and then raises a change
 * notification carrying the property's name. The two string setters first pass the value through
 * ClampStringLengthToMappableMaxLength. The object owns whatever data stream is assigned to it and
 * releases that stream on Dispose.
 */
using de.BrileTia.Core;
using de.BrileTia.Core.Mapper;
using System;
using System.IO;

namespace de.BrileTia.PIM.Objects
{
    [TableName( "Dokument" )]
    public class DocumentBase : Core.IDObject, IDisposable 
    {
        #region "Properties"

        private string _Bezeichnung;
        [Mappable( "Bezeichnung", MaxStringLength = 45 )]
        public string Bezeichnung
        {
            get
            {
                return _Bezeichnung;
            }
            set
            {
                // The raw value is never stored directly; what is kept and notified is the result
                // of ClampStringLengthToMappableMaxLength for this object and property name.
                _Bezeichnung = value.ClampStringLengthToMappableMaxLength( this, "Bezeichnung" );
                this.RaisePropertyChanged( "Bezeichnung" );
            }
        }

        /// <summary>
        /// Unlike the other properties, this one is marked ToDatabase and is an auto-property, so
        /// assigning it raises no change notification; the stream assigned here is disposed
        /// together with the document.
        /// </summary>
        [Mappable( "Data", Direction = MapDirection.ToDatabase )]
        public Stream DataSteam
        {
            get; set;
        }

        private long? _DokumentType;
        [Mappable( "DokumentType" )]
        public long? DokumentType
        {
            get
            {
                return _DokumentType;
            }
            set
            {
                _DokumentType = value;
                this.RaisePropertyChanged( "DokumentType" );
            }
        }


        private string _FileExtension;
        [Mappable( "FileExtension", MaxStringLength = 16 ) ]
        public string FileExtension
        {
            get
            {
                return _FileExtension;
            }
            set
            {
                _FileExtension = value.ClampStringLengthToMappableMaxLength( this, "FileExtension" );
                this.RaisePropertyChanged( "FileExtension" );
            }
        }


        private int _FileSize;
        [Mappable( "FileSize" )]
        public int FileSize
        {
            get
            {
                return _FileSize;
            }
            set
            {
                _FileSize = value;
                this.RaisePropertyChanged( "FileSize" );
            }
        }

        /// <summary>
        /// Overrides the IDObject key and maps it to the idDokument column.
        /// </summary>
        private long _ID;
        [Mappable( "idDokument" )]
        public override long ID
        {
            get
            {
                return _ID;
            }
            set
            {
                _ID = value;
                this.RaisePropertyChanged( "ID" );
            }
        }

        private long _Lieferant;
        [Mappable( "i_idLieferant" )]
        public long Lieferant
        {
            get
            {
                return _Lieferant;
            }
            set
            {
                _Lieferant = value;
                this.RaisePropertyChanged( "Lieferant" );
            }
        }
        #endregion

        #region "Methodes"

        #region IDisposable Support
        private bool disposedValue = false; // Dient zur Erkennung redundanter Aufrufe.

        public void Dispose()
        {
            Dispose( true );
        }

        protected virtual void Dispose( bool disposing )
        {
            if( !disposedValue )
            {
                // Only the public Dispose() passes true; a call with false still marks the object
                // disposed but leaves the stream open.
                if( disposing )
                {
                    DataSteam?.Dispose();
                }
                disposedValue = true;
            }
        }
        #endregion 

        #endregion
    }
}
