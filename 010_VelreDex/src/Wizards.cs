using System;
using VelreDex;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Markup;
using System.Windows.Resources;

namespace VelreDex
{
    #region Enums

    /// <summary>
    /// Quelle für die Auswahl des Datenbankkatalogs
    /// </summary>
    public enum DatabaseCatalogMode
    {
        /// <summary>
        /// Catalog is either picked from existing entries or supplied externally.
        /// </summary>
        SelectExisting,
        External,
    }

    /// <summary>
    /// Wahl des Datenbanktyps
    /// </summary>
    public enum DatabaseConnectionTechnology
    {
        Odbc,
        OleDB,
        }
    /// <summary>
    /// Verbindungstyp für Datenbankverbindungen (Textdatei, Excel, Access...)
    /// </summary>
    public enum DatabaseConnectionType
    {
        /// <summary>
        /// Connection types map onto the two technologies in DatabaseConnectionTechnology; Odbc and
        /// OleDb also appear here as generic fallbacks.
        /// </summary>
        Text,
        Excel,
        Access,
        SqlServer, 
        Oracle,
        Odbc,
        OleDb,
    }
    /// <summary>
    /// Authentifizierungs-Modus für SQL-Server-Verbindungen
    /// </summary>
    public enum DatabaseAuthenticationMode
    {
        /// <summary>
        /// Windows uses the current account; Database requires separate credentials.
        /// </summary>
        Windows,
        Database,
    }

    /// <summary>
    /// Durchzuführende Aktion im Dokumentenzeiger-Wizard
    /// </summary>
    public enum DocumentWizardAction
    {
        CreateNewDocument,
        OpenExisting,
        OpenTemplate,
    }

    /// <summary>
    /// Ausrichtung im BackGround einer FENRITOR-Datei
    /// </summary>
    public enum BackGroundAlignment
    {
        LeftUp,
        Centered,
        RightBottom,
    }

    /// <summary>
    /// Unteroptionen im Freien Wizard
    /// </summary>
    public enum enumFreeSubTypes
    {
        Local,
        FromFile,
        Plugin,
    }

    public enum VariableHostObjectType
    {
        /// <summary>
        /// None means the variable is not attached to any label object.
        /// </summary>
        None,
        Text,
        Barcode,
        Image,
    }
    #endregion



    #region Structs

    /// <summary>
    /// Field order and sizes form a fixed binary header layout; reordering or changing a type
    /// breaks reading of existing data.
    /// </summary>
    public struct STRUCTMFPICTHEADER
    {
        public int lTag;
        public int lUnit;
        public System.Int16 mm;
        public System.Int16 xExt;
        public System.Int16 yExt;
        public System.Int16 hMF;
    }
    #endregion
    /// <summary>
    /// Interface für das implementierende Programm, welches Resource-Strings an 
    /// den Wizard-Framework-Code bereitstellt
    /// </summary>
    public interface IWizardUI
    {
       
        /// <summary>
        /// lädt die Wizard-Styles (und mit ihnen auch alle anderen Styles für die Wizard-Fenster)
        /// </summary>
        System.Windows.ResourceDictionary WizardStyles { get; }
        /// <summary>
        /// Methode um ein Bild anhand des Namens aus dem PicBin zu holen
        /// </summary> 
        System.Windows.Media.ImageSource GetImage(string name);
       
        /// <summary>
        /// Methode, um einen Text anhand seines Namens (des Schlüssels) aus der Sprach-DLL zu holen
        /// </summary>
        string GetString(string key);
      
    }
   
}
