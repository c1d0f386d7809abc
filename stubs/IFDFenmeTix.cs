// Stand-in for the device DLL of the QUAVENOR Tachostation MIDI (key reader, card reader, light).
// It does no hardware work: it reports that no key and no card are inserted, reads and writes no
// file, and lets the program run on a machine without the station.
using System;
using System.Reflection;

namespace QUAVENOR
{
    public class IFDFenmeTix
    {
        public Int32 GetDllversion(ref string sDLLVersion)
        {
            sDLLVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            return 1;
        } // end public Int32 GetDllversion(ref string sDLLVersion)

        public Int32 GetTest(ref string sMeld)
        {
            return 1;
        } // end public Int32 GetTest(ref string sMeld)

        public Int32 StartMidi(ref string sMeld)
        {
            return 1;
        } // end public Int32 StartMidi(ref string sMeld)

        public Int32 SetLight(int iColStat, string strCol, ref string sMeld)
        {
            return 1;
        } // end public Int32 SetLight(int iColStat, string strCol, ref string sMeld)

        public Int32 GetKeyInfo(ref string sKeyReadName, ref int iKeyRW, ref int iKeyCount, ref string sMeld)
        {
            sKeyReadName = "";
            iKeyRW = 0;
            iKeyCount = 0;
            sMeld = "Kein Key/Ida gesteckt";
            return 0;
        } // end public Int32 GetKeyInfo(...)

        public Int32 GetStickFileInfo(int iIndex, ref string sPath, ref int iSize, ref string sMeld)
        {
            sPath = "";
            iSize = 0;
            sMeld = "Kein Key/Ida gesteckt";
            return 0;
        } // end public Int32 GetStickFileInfo(...)

        public Int32 ReadSaveKeyFile(int iKeyIndex, int iSecLevel, string sProgamPath, ref string sCardNumber, ref int iReadSucceeded, ref string sDatesTimes, ref int iTachographType, ref string sKeyBinPath, ref string sMeld)
        {
            iReadSucceeded = 0;
            sMeld = "Kein Key/Ida gelesen";
            return 0;
        } // end public Int32 ReadSaveKeyFile(...)

        public Int32 DeleteFileOfKey(int iKeyIndex, ref string sMeld)
        {
            sMeld = "Keine Datei auf Key/Ida";
            return 0;
        } // end public Int32 DeleteFileOfKey(int iKeyIndex, ref string sMeld)

        public Int32 IsCardPresent(ref string sCardNumber, ref int iCardNumberIndex, ref string sCardFirm, ref string sCardType, ref string sMeld)
        {
            sCardNumber = "";
            iCardNumberIndex = 0;
            sCardFirm = "";
            sCardType = "";
            sMeld = "Keine Karte gesteckt";
            return 0;
        } // end public Int32 IsCardPresent(...)

        public Int32 ReadSaveCardFile(int iSecLevel, string sProgamPath, ref string sTachCardVU, ref int iCardReadSucceeded, ref string sDatesTimes, ref int iTachographDriver, ref string sMeld)
        {
            iCardReadSucceeded = 0;
            sMeld = "Keine Karte gelesen";
            return 0;
        } // end public Int32 ReadSaveCardFile(...)
    } // end public class IFDFenmeTix
} // end namespace QUAVENOR
