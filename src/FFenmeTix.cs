/*
 * Runs a Windows Forms front end that drives a device interface object in a repeating background
 * cycle and mirrors its progress on screen. On load it reads folder paths and a security level
 * from the registry, then reads the XML settings file, creating it first if it is missing. On
 * first show it builds the window title from the program and DLL versions, shows startup messages,
 * calls StartMidi and starts the worker. RunWork loops on THWork through a key phase and a card
 * phase, publishing the current phase in iColStat and status lines in dtProg, while the 200 ms
 * timColor timer on the UI thread turns these into label colour, progress bar and text box
 * contents. Stopping relies on two flags: the UI clears bRunWork, the worker sees it at its
 * checkpoints, turns the light off and then clears bisRunWork, which the closing paths poll.
 */
using Microsoft.Win32;
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace QUAVENOR
{
    public partial class FFenmeTix : Form
    {
        /// <summary>
        /// Created in FFenmeTix_Load with myParent pointing back at this form.
        /// </summary>
        public ClassWork cWork = null;
        public int iColNr = 0;
        public int iLastColNr = 0;
        /// <summary>
        /// Device interface created in FFenmeTix_Load; the device calls in FFenmeTix_Shown, RunWork
        /// and butTest_Click all go through it, so they depend on Load having run first.
        /// </summary>
        public IFDFenmeTix oDMidi = null;

        /// <summary>
        /// Written by RunWork and read by timColor_Tick to pick label colour and progress bar; the
        /// worker also passes it to SetLight, and the timer also handles 4 (animated bar) and 5 and
        /// 6.
        /// </summary>
        public int iColStat = 0;     // 0 Aus, 1 Rot, 2 Grün, 3 Blau
        /// <summary>
        /// Stop request: StartWorker sets it before the thread starts and the exit and closing
        /// paths clear it. RunWork checks it only at its loop head and at fixed checkpoints, so a
        /// stop takes effect only when the current waits and device calls are done.
        /// </summary>
        public bool bRunWork = false;
        /// <summary>
        /// Worker-alive flag: RunWork sets it true on each pass after the first SetLight and false
        /// as its very last step, and the closing paths spin on it. On the first pass it is still
        /// false during that first SetLight, so a close at that moment does not wait.
        /// </summary>
        public bool bisRunWork = false;
        /// <summary>
        /// Set by StartWorker at lowest priority; shutdown is coordinated through bRunWork and
        /// bisRunWork rather than by joining this thread.
        /// </summary>
        public Thread THWork = null;
        /// <summary>
        /// Chooses which picture box timColor_Tick shows: 1 the card image, 2 the key image, any
        /// other value neither; FFenmeTix_Shown sets it to 0.
        /// </summary>
        public int iRunBild = 0;


        /// <summary>
        /// Leaves dtProg with exactly one empty column named Meld, reusing the existing table when
        /// there is one. RefMeldung reads rows by that column name, so renaming it here leaves the
        /// text box without content.
        /// </summary>
        private void initdtProg()
        {
            if (dtProg == null)
            {
                dtProg = new DataTable();
            }
            else
            {
                dtProg.Rows.Clear();
                dtProg.Columns.Clear();
            }
            dtProg.Columns.Add("Meld");
        }

        // RunWork writes dtProg on THWork while the timer reads and clears it on the UI thread, so
        // the timer and the worker touch it only under lock (dtProg).
        public System.Data.DataTable dtProg = new DataTable();
        /// <summary>
        /// Filled in FFenmeTix_Shown and compared there to decide whether the DLL version is added
        /// to the title.
        /// </summary>
        private string sProgVersion = "";
        private string sDLLVersion = "";

        public string sAppPath = "";
        /// <summary>
        /// ReadRegistry lets only 5 or 10 through; 10 adds a suffix to the window title, and the
        /// value is passed to ReadSaveKeyFile and ReadSaveCardFile.
        /// </summary>
        private int iSecLevel = 5;

        public string sDummy = "";

        /// <summary>
        /// Defaults in effect until ReadRegistry runs; ReadRegistry falls back to the same folder
        /// when the registry value is missing or names a folder that does not exist.
        /// </summary>
        public string sContainerDir = @"C:\GARTENIA\Daten\Container";
        public string sContainerDirEU = @"C:\GARTENIA\Daten\Container\EU";

        /// <summary>
        /// ReadRegistry may replace this path, which is why FFenmeTix_Load reads the registry
        /// before it touches the settings file.
        /// </summary>
        public string sSettingsFile = @"C:\GARTENIA\Settings\QUAVENOR_TSMidi.xml";
        /// <summary>
        /// 1 means RunWork calls DeleteFileOfKey after reading a key; the settings file stores it
        /// inverted as NODelete.
        /// </summary>
        public int iDelKey = 1;
        public int iDDDSave = 1;
        /// <summary>
        /// Read from WaitByFile and WaitByThread in ReadSettings and written back by WriteSettings;
        /// the defaults are 500 and 1500.
        /// </summary>
        public int iWaitByFile = 500;
        public int iWaitByThread = 1500;

        /// <summary>
        /// Fixed RGB colours; timColor_Tick uses grey, red, green, blue and dark yellow for the
        /// LORASI label, and FFenmeTix_Shown uses dark yellow and then grey around its startup
        /// banner.
        /// </summary>
        private Color mc_Weiss = Color.FromArgb(255, 255, 255);

        private Color mc_Yellow = Color.FromArgb(255, 255, 0);
        private Color mc_YellowD = Color.FromArgb(240, 240, 40);
        private Color mc_YellowH = Color.FromArgb(255, 255, 160);

        private Color mc_Blue = Color.FromArgb(0, 0, 255);
        private Color mc_Green = Color.FromArgb(0, 255, 0);
        private Color mc_Red = Color.FromArgb(255, 0, 0);
        private Color mc_Grey = Color.FromArgb(190, 190, 190);
        private Color mc_Magenta = Color.FromArgb(255, 0, 255);
        private Color mc_Cyan = Color.FromArgb(0, 255, 255);
        private Color mc_ECO = Color.FromArgb(0, 128, 0);

        /// <summary>
        /// Scratch buffer reused by FFenmeTix_Shown, WriteSettings and RunWork; each use clears it
        /// first, since leftover text would otherwise end up in front of the new text.
        /// </summary>
        private StringBuilder SB = new StringBuilder();
        /// <summary>
        /// Receives message text by ref from the device calls; the callers reset it to empty right
        /// before each call.
        /// </summary>
        private string sMeld = "";

        public FFenmeTix()
        {
            InitializeComponent();
        } // end FFenmeTix()

        /// <summary>
        /// Prepares state in a fixed order: the message table and the device object must exist
        /// before FFenmeTix_Shown uses them, and ReadRegistry must run before the settings file
        /// because it decides which file path is used.
        /// </summary>
        private void FFenmeTix_Load(object sender, EventArgs e)
        {
            cWork = new ClassWork();
            cWork.myParent = this;

            initdtProg();

            // The timer stays off until StartWorker enables it, so timColor_Tick cannot overwrite
            // the startup banner shown in FFenmeTix_Shown.
            timColor.Enabled = false;

            oDMidi = new IFDFenmeTix();

            ReadRegistry();

            // On first run the file is written from the current field defaults, so the
            // ReadSettings call below reads those same values back; for example iDelKey 1 is
            // written as NODelete 0, which reads back as iDelKey 1.
            if (!File.Exists(sSettingsFile))
            {
                WriteSettings(sSettingsFile);
            }

            // Also runs if WriteSettings failed; ReadSettings then returns early and the field
            // defaults stay in effect.
            ReadSettings(sSettingsFile);
        } // end private void FFenmeTix_Load(object sender, EventArgs e)

        /// <summary>
        /// Runs once when the window first appears: titles the window, shows a two-second startup
        /// banner, then starts the device and the worker. It blocks the UI thread while it does
        /// this, and the window responds only through the message pumping inside QuavenorDoEvents
        /// and the DoEvents calls.
        /// </summary>
        private void FFenmeTix_Shown(object sender, EventArgs e)
        {
            int iRet = 0;
            
            PBoxKard.Visible = false;
            pBoxKey.Visible = false;
            butTest.Visible = false;

            // sAppPath and sProgVersion are filled here rather than in Load; sProgVersion is
            // compared with the DLL version just below.
            sAppPath = Path.GetDirectoryName(Application.ExecutablePath);
            sProgVersion = Application.ProductVersion;
            this.Text = this.Text + " [" + sProgVersion + "]";
            if (iSecLevel == 10)
            {
                this.Text = this.Text + "Behörde";
            } // end if (iSecLevel == 10)

            if (oDMidi != null) // !!! von 005011 DLL Start "Midi" File holen
            {
                iRet = oDMidi.GetDllversion(ref sDLLVersion);
            } // end if (oDMidi != null) // !!! von 005011 DLL Start "Midi" File holen

            if (iRet == 1)
            {
                if ((sDLLVersion != sProgVersion) && (sDLLVersion.Length > 0))
                {
                    this.Text = this.Text + "[" + sDLLVersion + "]";
                } // end if ((sDLLVersion != sProgVersion) && (sDLLVersion.Length > 0))
            } // end if (iRet == 1)



            iRet = oDMidi.GetTest(ref sDummy);


            // The banner is a single table row holding all five lines. RefMeldung shows it in the
            // text box, and the dark yellow label together with the two-second pause marks the
            // initialisation phase.
            SB.Clear();
            SB.Append("Suche QUAVENOR Tachostation MIDI\r\n");
            SB.Append("Initalesiere QUAVENOR Tachostation MIDI\r\n");
            SB.Append("Initalesiere QUAVENOR Tachostation Adapter\r\n");
            SB.Append("Initalesiere QUAVENOR Tachostation Kartenleser\r\n");
            SB.Append("Initalesiere QUAVENOR Tachostation QUAVENOR-Licht\r\n");
            sDummy = SB.ToString();
            dtProg.Rows.Add(sDummy);
            RefMeldung();
            Application.DoEvents();
            butTest.Focus();
            Application.DoEvents();
            LORASI.ForeColor = mc_YellowD;
            iRunBild = 0;
            QuavenorDoEvents(2000);
            LORASI.ForeColor = mc_Grey;

            // Clears the banner and resets iColStat to 0 before the worker starts, so the first
            // timer tick shows the idle grey state until RunWork sets a phase.
            SB.Clear();
            dtProg.Rows.Clear();
            iColStat = 0;
            RefMeldung();

            Application.DoEvents();
            butTest.Focus();
            Application.DoEvents();

            sMeld = "";
            iRet = oDMidi.StartMidi(ref sMeld); // !!! 006005 von 007008 sMeld zurück, sonst nur Status für 006005 immer io
            iRet = 1;
            if (iRet == 1)
            {
                // ---------------------------------
                StartWorker(); // !!! von 005015 läuft im eigenen Thread
                // ---------------------------------
            }
            else
            {
                MessageBox.Show("Start QUAVENOR Tachostation MIDI nicht io\r\nProgramm wird beendet!", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
            }
         } // end private void FFenmeTix_Shown(object sender, EventArgs e)

        /// <summary>
        /// Runs on every close, including the one that butEXIT_Click triggers. It asks the worker
        /// to stop, halts the timer so that no tick updates controls during teardown, then pumps
        /// messages in 50 ms steps until RunWork clears bisRunWork. The wait can cover several of
        /// the worker's sleeps and device calls before it reaches its next checkpoint.
        /// </summary>
        private void FFenmeTix_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (bRunWork == true)
            {
                bRunWork = false;
            } // end if (bRunWork == true)

            if (sDummy.Length > 0)
            {
                sDummy = "";
            } // end if (sDummy.Length > 0)

            if (timColor.Enabled == true)
            {
                timColor.Enabled = false;
            } // end if (timColor.Enabled == true)

            while (bisRunWork == true)
            {
                Application.DoEvents();
                Thread.Sleep(50);
                Application.DoEvents();
            } // end while (bisRunWork == true)
        } // end private void FFenmeTix_FormClosing(object sender, FormClosingEventArgs e)

        /// <summary>
        /// Stops the worker and waits for it here, then closes. FormClosing then repeats the stop
        /// steps, and its wait loop ends at once because bisRunWork is already false.
        /// </summary>
        private void butEXIT_Click(object sender, EventArgs e)
        {
            bRunWork = false;
            timColor.Enabled = false;

            while (bisRunWork == true)
            {
                Application.DoEvents();
                Thread.Sleep(50);
                Application.DoEvents();
            } // end while (bisRunWork == true)

            this.Close();
        } // end private void butEXIT_Click(object sender, EventArgs e)

        /// <summary>
        /// Loads the container folder, the settings file path and the security level from the
        /// WOW6432Node branch of HKLM. Registry.GetValue returns null when the key itself is
        /// missing, so ToString throws and the catch supplies the same default; a missing value
        /// name returns the given default directly.
        /// </summary>
        private void ReadRegistry()
        {
            string sDummy = "";
            Int32 iDummy = 0;
            object objVal1 = "0";
            string sKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\GARTENIA\Tachograph"; // !!! 008012
            string sName1 = "";

            sName1 = "ContainerPath"; // !!! 008013
            objVal1 = @"C:\GARTENIA\Daten\Container";
            try
            {
                sContainerDir = Registry.GetValue(sKey, sName1, objVal1).ToString();
            } // end try
            catch
            {
                sContainerDir = "C:\\GARTENIA\\Daten\\Container";
            } // end catch

            // A registry folder that does not exist on disk is replaced by the default, and the EU
            // subfolder is created under whichever folder is used, so the read-and-save calls get
            // an existing container folder.
            if (!Directory.Exists(sContainerDir))
            {
                sContainerDir = @"C:\GARTENIA\Daten\Container";
            } // end if (!Directory.Exists(sContainerDir))
            sContainerDirEU = Path.Combine(sContainerDir, "EU"); // !!! 008012
            if (!Directory.Exists(sContainerDirEU))
            {
                Directory.CreateDirectory(sContainerDirEU);
            } // end if (!Directory.Exists(sContainerDirEU))

            sKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\QUAVENOR\TachoStationMidi";
            sName1 = "Settings";
            objVal1 = @"C:\GARTENIA\Settings\QUAVENOR_TSMidi.xml";
            try
            {
                sSettingsFile = Registry.GetValue(sKey, sName1, objVal1).ToString();
            } // end try
            catch { sSettingsFile = @"C:\GARTENIA\Settings\QUAVENOR_TSMidi.xml"; } // end catch

            iSecLevel = 5;
            sName1 = "SecLevel";
            objVal1 = "5";
            try
            {
                sDummy = Registry.GetValue(sKey, sName1, objVal1).ToString();
            } // end try
            catch { sDummy = "5"; } // end catch
            // A failed parse leaves iDummy at 0, which the switch maps to 5. Examples: "10" gives
            // 10, "7" gives 5, "abc" gives 0 and then 5.
            Int32.TryParse(sDummy, out iDummy);
            switch (iDummy)
            {
                case 5:
                case 10:
                    iSecLevel = iDummy;
                    break;
                default :
                    iSecLevel = 5;
                    break;
            } // end switch (iDummy)
        } // end private void ReadRegistry()

        /// <summary>
        /// Reads child elements of the root by name. A missing file or XML that cannot be loaded
        /// returns at once and keeps the current field values. Otherwise each setting is first
        /// reset to its default, so a missing element means the default and not a value left from
        /// an earlier call.
        /// </summary>
        public void ReadSettings(string sSettingsFile)
        {
            if (!File.Exists(sSettingsFile))
            {
                return;
            } // end if (!File.Exists(sSettingsFile))

            XmlDocument xmlDoc = new XmlDocument();
            XmlNode xn1 = null;
            XmlNode xn2 = null;
            int iDummy = 0;
            try
            {
                xmlDoc.Load(sSettingsFile);
                xn1 = xmlDoc.DocumentElement;
            } // end try
            catch(Exception ex) 
            { 
                sDummy = ex.Message; 
                if (sDummy.Length > 0)
                {
                    sDummy = "";    
                } // end if (sDummy.Length > 0)
                return; 
            } // end catch

            // NODelete is the inverse of iDelKey: 0 or unparseable text keeps deletion on (iDelKey
            // 1), and any other number, such as 1 or -1, turns it off (iDelKey 0).
            xn2 = xn1.SelectSingleNode("NODelete");
            iDelKey = 1;
            if (xn2 != null)
            {
                sDummy = xn2.InnerText;
                iDummy = 0;
                Int32.TryParse(sDummy, out iDummy);
                if (iDummy == 0)
                {
                    iDelKey = 1;
                } // end if (iDummy == 0)
                else
                {
                    iDelKey = 0;
                } // end else if (iDummy == 0)
            } // end if (xn2 != null)

            xn2 = xn1.SelectSingleNode("MakeEU");
            iDDDSave = 1;
            if (xn2 != null)
            {
                sDummy = xn2.InnerText;
                // TryParse writes 0 into the field on failure, so an element that exists but holds
                // non-numeric text gives 0 rather than the default set just above; the two wait
                // values behave the same way.
                Int32.TryParse(sDummy, out iDDDSave);
            } // end if (xn2 != null)

            xn2 = xn1.SelectSingleNode("WaitByFile");
            iWaitByFile = 500;
            if (xn2 != null)
            {
                sDummy = xn2.InnerText;
                Int32.TryParse(sDummy, out iWaitByFile);
            } // end if (xn2 != null)

            xn2 = xn1.SelectSingleNode("WaitByThread");
            iWaitByThread = 1500;
            if (xn2 != null)
            {
                sDummy = xn2.InnerText;
                Int32.TryParse(sDummy, out iWaitByThread);
            } // end if (xn2 != null)
        } // end public void ReadSettings(string sSettingsFile)

        /// <summary>
        /// Builds the four settings as XML text, with iDelKey inverted into NODelete (iDelKey 1
        /// writes 0). The text is parsed with LoadXml before the old file is deleted, so a parse
        /// error stops before anything is removed. Any exception, including one from Save, is
        /// caught and kept only in xSet, so the caller gets no signal.
        /// </summary>
        public void WriteSettings(string sSettingsFile)
        {
            SB.Clear();
            string xSet = "";
            string sPathSet = "";
            SB.Append(@"<?xml version=""1.0"" encoding=""utf-8""?>");
            SB.Append("\r\n<ORASITSMidi>");
            SB.Append("\r\n\t" + "<NODelete>" + (1 - iDelKey).ToString() + "</NODelete>");
            SB.Append("\r\n\t" + "<MakeEU>" + iDDDSave.ToString() + "</MakeEU>");
            SB.Append("\r\n\t" + "<WaitByFile>" + iWaitByFile.ToString() + "</WaitByFile>");
            SB.Append("\r\n\t" + "<WaitByThread>" + iWaitByThread.ToString() + "</WaitByThread>");
            SB.Append("\r\n</ORASITSMidi>");
            xSet = SB.ToString();
            sPathSet = Path.GetDirectoryName(sSettingsFile);

            // Creates the settings folder on first run so that Save has somewhere to write.
            if (!Directory.Exists(sPathSet))
            {
                Directory.CreateDirectory(sPathSet);
            } // end if (!Directory.Exists(sPathSet))

            try
            {
                XmlDocument xmlDoc = new XmlDocument(); // !!! 008021
                xmlDoc.LoadXml(xSet);
                if (File.Exists(sSettingsFile))
                {
                    File.Delete(sSettingsFile);
                } // end if (File.Exists(sSettingsFile))
                xmlDoc.Save(sSettingsFile);
            } // end try
            catch (Exception ex) // !!! 008205
            {
                xSet = ex.Message;
            } // end catch
        } // end public void WriteSettings(string sSettingsFile)

        private void menuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        } // end private void menuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)

        /// <summary>
        /// Both Beenden menu items are wired to this handler in the designer, so either one takes
        /// the same path as the exit button.
        /// </summary>
        private void beendenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            butEXIT_Click(sender, new EventArgs());
        } // end private void beendenToolStripMenuItem_Click(object sender, EventArgs e)

        private void menueToolStripMenuItem_Click(object sender, EventArgs e)
        {

        } // end private void menueToolStripMenuItem_Click(object sender, EventArgs e)


        /// <summary>
        /// Runs every 200 ms on the UI thread and turns the worker's shared state into screen
        /// output: iRunBild picks a picture, iColStat picks label colour and progress bar, and
        /// RefMeldung copies dtProg into the text box.
        /// </summary>
        private void timColor_Tick(object sender, EventArgs e)
        {
            sDummy = "";
            int iRet = 0;
            // Interval is reassigned on every tick, so a different value set elsewhere lasts at
            // most one tick.
            timColor.Interval = 200; // !!! 006008
            switch (iRunBild)
            {
                case 0:
                    PBoxKard.Visible = false;
                    pBoxKey.Visible = false;
                    break;
                case 1:
                    PBoxKard.Visible = true;
                    pBoxKey.Visible = false;
                    break;
                case 2:
                    PBoxKard.Visible = false;
                    pBoxKey.Visible = true;
                    break;
                default:
                    PBoxKard.Visible = false;
                    pBoxKey.Visible = false;
                    break;
            } // end switch (iRunBild)

            // The timer is off while the controls are updated. RefMeldung pumps messages, and with
            // the timer still on a queued Tick could run this handler again inside itself. The
            // end of this handler turns it back on.
            timColor.Enabled = false;
            switch (iColStat)
            {
                case 0:
                    try
                    {
                        // State 0 also empties the message table, under the same lock the worker
                        // uses, so the idle display shows no text.
                        lock (dtProg) { dtProg.Rows.Clear(); } // end lock (dtProg)
                        PBoxKard.Visible = false; // !!! 006005
                        pBoxKey.Visible = false;
                    } // end try
                    catch { } // end catch
                    PBWork.Tag = 0;
                    PBWork.Value = 0;
                    PBWork.Refresh();

                    LORASI.ForeColor = mc_Grey;
                    LORASI.Refresh();
                    break;
                case 1:
                    PBWork.Tag = 0;
                    // States 1 and 2 show a full bar in red or green; states 0 and 3 show an empty
                    // one.
                    PBWork.Value = PBWork.Maximum;
                    PBWork.Refresh();

                    LORASI.ForeColor = mc_Red;
                    LORASI.Refresh();
                    break;
                case 2:
                    PBWork.Tag = 0;
                    PBWork.Value = PBWork.Maximum;
                    PBWork.Refresh();

                    LORASI.ForeColor = mc_Green;
                    LORASI.Refresh();
                    break;
                case 3:
                    PBWork.Tag = 0;
                    PBWork.Value = 0;
                    PBWork.Refresh();

                    LORASI.ForeColor = mc_Blue;
                    LORASI.Refresh();
                    break;
                case 4:
                    PBWork.Tag = 0;
                    // State 4 moves the bar one step per tick and wraps before Maximum. With the
                    // default Maximum of 100, a value of 99 becomes 100, reaches the limit and
                    // restarts at 1, so the bar cycles through 1 to 99, about 20 seconds per sweep
                    // at 200 ms.
                    uint u = Convert.ToUInt32(PBWork.Value);
                    u++;
                    if (u >= PBWork.Maximum)
                    {
                        u = 1;
                    } // end if (u >= PBWork.Maximum)

                    PBWork.Value = Convert.ToInt32(u);
                    PBWork.Refresh();
                    LORASI.ForeColor = mc_YellowD;
                    LORASI.Refresh();
                    break;
                case 5: // Fehler
                    timColor.Enabled = false;
                    PBWork.Tag = 0;
                    PBWork.Value = 0;
                    PBWork.Refresh();

                    PBWork.Enabled = true;
                    LORASI.ForeColor = mc_Grey;
                    LORASI.Refresh();
                    break;
                case 6: // Fehler
                    timColor.Enabled = false;
                    PBWork.Tag = 0;
                    PBWork.Value = 0;
                    PBWork.Refresh();

                    LORASI.ForeColor = mc_Grey;
                    LORASI.Refresh();
                    break;
            } // end switch (iColStat)

            // The text box is refreshed on every tick whatever the state, reading dtProg under its
            // lock.
            RefMeldung();

            butEXIT.Enabled = true;

            LTS.Text = "QUAVENOR Tachostation MIDI";
        
            timColor.Enabled = true;

            if (iRet != 0)
            {
                iRet = 0;
            } // end if (iRet != 0)

            if (sDummy.Length > 0)
            {
                sDummy = "";
            } // end if (sDummy.Length > 0)
        } // end private void timColor_Tick(object sender, EventArgs e)

        /// <summary>
        /// bRunWork is set before Start so the worker's loop condition is already true on its first
        /// check; the timer is enabled afterwards to begin polling the worker's state. Always
        /// returns 0.
        /// </summary>
        private Int32 StartWorker()
        {
            Int32 iRet = 0;

            THWork = new Thread(RunWork);
            THWork.Priority = ThreadPriority.Lowest;
            bRunWork = true;
            THWork.Start();

            timColor.Enabled = true;
            return iRet;
        } // end private Int32 StartWorker()

        /// <summary>
        /// Worker loop on THWork. Each pass runs the key phase (state 3 search, GetKeyInfo,
        /// GetStickFileInfo, ReadSaveKeyFile under state 4, state 2 when done, optional
        /// DeleteFileOfKey), then a one-second pause, then the card phase (IsCardPresent,
        /// ReadSaveCardFile under state 4, then state 2) and a two-second wait. Light states reach
        /// the device through SetLight and the screen through iColStat; status lines go into dtProg
        /// under lock.
        /// </summary>
        public void RunWork()
        {
            int iRet = 0;
            int iK = 0;
            int iK2 = 0;
            string sKeyReaderVersion = "";

            string sKartennummer = "";
            int iKartennummernIndex = 0;
            string sHerstellung = "";
            string sKartentyp = "";
            string strCol = "0|0|0";

            while (bRunWork == true)
            {
                // ---------------------------------
                // SetLight
                // ---------------------------------
                iColStat = 3;
                strCol = "0|0|0";
                sMeld = "";
                iRet = oDMidi.SetLight(iColStat, strCol, ref sMeld);

                bisRunWork = true;

                sDummy = "";
                iColStat = 3;
                strCol = "0|0|0";
                sMeld = "";
                iRet = oDMidi.SetLight(iColStat, strCol, ref sMeld);
                lock (dtProg) { dtProg.Rows.Clear(); } // end lock (dtProg)
                SB.Clear();
                SB.Append("Suche Key/Ida oder karte in TS Midi\r\n");
                SB.Append("Simulation Lese/Save Zeit 2000 MS\r\n");
                lock (dtProg) { dtProg.Rows.Add(SB.ToString()); } // end lock (dtProg)
                // The sleep happens on this worker thread; during it the timer shows the blue
                // label for iColStat 3 and the text just added.
                QuavenorDoEvents(2000);

                // ---------------------------------
                // GetKeyInfo
                // ---------------------------------
                iK = 0;
                // The ref out-parameters are reset right before each device call, so values from
                // the previous pass never carry over into the next call.
                iK2 = 0;
                sMeld = "";
                int iDummy2 = oDMidi.GetKeyInfo(ref sKeyReaderVersion, ref iK2, ref iK, ref sMeld); 

                // ---------------------------------
                // GetStickFileInfo
                // ---------------------------------
                int iIndex = 0;
                string sPath = "";
                int iSize = 0;
                sMeld = "";
                iRet = oDMidi.GetStickFileInfo(iIndex, ref sPath, ref iSize, ref sMeld);

                
                // First stop checkpoint of the pass; it comes after the search wait and the two
                // info calls, so a stop request waits for them.
                if (bRunWork == false) // !!! Prüfung aus Thread raus
                {
                    break; // while;
                } // end if (bRunWork == false) // !!! Prüfung aus Thread raus

                sDummy = "";
                lock (dtProg) { dtProg.Rows.Clear(); } // end lock (dtProg)

                // ---------------------------------
                // ReadSaveKeyFile
                // ---------------------------------
                iDummy2 = 0;
                string strPathDatafile = "";
                int intResumeMode = 0;
                string sTachographType1 = "";
                int iKeyType = 0;
                string strBinPath = "";
                sMeld = "";
                // Reads the key with index 0, the security level and the container folder from
                // ReadRegistry; the output parameters are not used further in this loop.
                iRet = oDMidi.ReadSaveKeyFile(iDummy2, iSecLevel, sContainerDir, ref strPathDatafile, ref intResumeMode, ref sTachographType1, ref iKeyType, ref strBinPath, ref sMeld);

                iColStat = 4;
                strCol = "0|0|0";
                sMeld = "";
                iRet = oDMidi.SetLight(iColStat, strCol, ref sMeld);

                SB.Clear();
                SB.Append("Found Key/Ida TS Midi\r\n");
                SB.Append("Lese Key/Ida in TS Midi\r\n");
                SB.Append("Save Data von Key/Ida \r\n");
                SB.Append("Simulation Lese/Save Zeit 2000 MS\r\n");
                lock (dtProg) { dtProg.Rows.Add(SB.ToString()); } // end lock (dtProg)
                QuavenorDoEvents(2000);

                

                iColStat = 2;
                strCol = "0|0|0";
                sMeld = "";
                iRet = oDMidi.SetLight(iColStat, strCol, ref sMeld);

                // Deletion on the key runs only when iDelKey is 1, which holds unless the settings
                // file's NODelete contains a non-zero number.
                if (iDelKey == 1)
                {
                    // ---------------------------------
                    // DeleteFileOfKey
                    // ---------------------------------
                    iDummy2 = 0;
                    sMeld = "";
                    iRet = oDMidi.DeleteFileOfKey(iDummy2, ref sMeld);
                } // end if (iDelKey == 1)

                lock (dtProg) { dtProg.Rows.Add("Key gelesen"); } // end lock (dtProg)
                QuavenorDoEvents(500);

                if (bRunWork == false)
                {
                    break; // while;
                } // end if (bRunWork == false)

                lock (dtProg) { dtProg.Rows.Clear(); } // end lock (dtProg)
                iColStat = 3;
                strCol = "0|0|0";
                sMeld = "";
                iRet = oDMidi.SetLight(iColStat, strCol, ref sMeld);

                // !!! 006020 Delay, sonst kommt die Karte zu früh und Thread schnappt über..
                QuavenorDoEvents(1000);
                if (bRunWork == false)
                {
                    break; // while;
                } // end if (bRunWork == false)

                lock (dtProg) { dtProg.Rows.Clear(); } // end lock (dtProg)

                // ---------------------------------
                // IsCardPresent
                // ---------------------------------
                sKartennummer = "";
                iKartennummernIndex = 0;
                sHerstellung = "";
                sKartentyp = "";
                sMeld = "";
                // IsCardPresent and ReadSaveCardFile each run once per pass, in this order,
                // followed by the simulated two-second read.
                iRet = oDMidi.IsCardPresent(ref sKartennummer, ref iKartennummernIndex, ref sHerstellung, ref sKartentyp, ref sMeld);

                iColStat = 4;
                strCol = "0|0|0";
                sMeld = "";
                iRet = oDMidi.SetLight(iColStat, strCol, ref sMeld);
                // ---------------------------------
                // ReadSaveCardFile 
                // ---------------------------------
                strPathDatafile = "";
                intResumeMode = 0;
                sTachographType1 = "";
                iKeyType = 0;
                sMeld = "";
                iRet = oDMidi.ReadSaveCardFile(iSecLevel, sContainerDir, ref strPathDatafile, ref intResumeMode, ref sTachographType1, ref iKeyType, ref sMeld);

                SB.Clear();
                SB.Append("Found Karte TS Midi\r\n");
                SB.Append("Lese Karte in TS Midi\r\n");
                SB.Append("Save Data von Karte \r\n");
                SB.Append("Simulation Lese/Save Zeit 2000 MS\r\n");
                lock (dtProg) { dtProg.Rows.Add(SB.ToString()); } // end lock (dtProg)
                QuavenorDoEvents(2000);

                iColStat = 2;
                strCol = "0|0|0";
                sMeld = "";
                iRet = oDMidi.SetLight(iColStat, strCol, ref sMeld);

                lock (dtProg) { dtProg.Rows.Add("Karte gelesen"); } // end lock (dtProg)
                QuavenorDoEvents(500);

                if (bRunWork == false)
                {
                    break; // while;
                } // end if (bRunWork == false)

                lock (dtProg) { dtProg.Rows.Clear(); } // end lock (dtProg)
                iColStat = 3;
                strCol = "0|0|0";
                sMeld = "";
                iRet = oDMidi.SetLight(iColStat, strCol, ref sMeld);

                SB.Clear();
                SB.Append("Wait for Next\r\n");
                SB.Append("Simulation Wait Zeit 2000 MS\r\n");
                lock (dtProg) { dtProg.Rows.Add(SB.ToString()); } // end lock (dtProg)
                QuavenorDoEvents(2000);
                if (bRunWork == false)
                {
                    break; // while;
                } // end if (bRunWork == false)

            } // end while (bRunWork == true)

            // After the loop the light is set to state 0 and only then is bisRunWork cleared, so a
            // closing handler waiting on that flag cannot finish before the device light is off.
            iColStat = 0;
            strCol = "0|0|0";
            sMeld = "";
            iRet = oDMidi.SetLight(iColStat, strCol, ref sMeld);
            bisRunWork = false;
            bRunWork = false;
        } // end public void RunWork()

        /// <summary>
        /// Pauses for iMS milliseconds with a message pump before and after. Negative values are
        /// clamped to 0 because Thread.Sleep blocks forever on -1 and throws on other negatives. It
        /// is called from both the UI thread and RunWork and blocks whichever thread calls it for
        /// the full time.
        /// </summary>
        public void QuavenorDoEvents(int iMS)
        {
            if (iMS < 0)
            {
                iMS = 0;
            } // end if (iMS < 0)
            Application.DoEvents();
            Thread.Sleep(iMS);
            Application.DoEvents();
        } // end public void QuavenorDoEvents(int iMS)

        /// <summary>
        /// Rebuilds the text box from dtProg, newest row first: rows A then B give the text B, a
        /// line break, then A. The lock covers only reading the table, and an exception there or
        /// while setting the text is swallowed, leaving the previous text in place.
        /// </summary>
        public void RefMeldung()
        {
            string sMeldung = "";
            string sDummy = "";
            // schneller im Thread ...
            System.Windows.Forms.Application.DoEvents();
            sMeldung = "";
            try
            {
                lock (dtProg)
                {
                    for (int i = dtProg.Rows.Count - 1; i >= 0; i--)
                    {
                        if (sMeldung.Length > 0)
                        {
                            sMeldung += "\r\n";
                        } // end if (sMeldung.Length > 0)
                        sMeldung += dtProg.Rows[i]["Meld"].ToString();
                    } // end for (int i = dtProg.Rows.Count - 1; i >= 0; i--)
                } // end lock (dtProg)
            } // end try
            catch
            { } // end catch

            // Trim removes this line break again, and the local sDummy is empty, so the final text
            // ends in exactly one line break.
            sMeldung += "\r\n";
            try
            {
                TBProg.Text = sMeldung.Trim() + "\r\n" + sDummy;
                System.Windows.Forms.Application.DoEvents();
                TBProg.Refresh();
                System.Windows.Forms.Application.DoEvents();
                butTest.Focus();
                System.Windows.Forms.Application.DoEvents();
            } // end try
            catch (Exception ex)
            {
                sMeldung = ex.Message;
            } // end catch

            System.Windows.Forms.Application.DoEvents();
        } // end public void RefMeldung()

        /// <summary>
        /// Calls each device function once in the same order as RunWork, with fixed arguments. The
        /// button is hidden in FFenmeTix_Shown.
        /// </summary>
        private void butTest_Click(object sender, EventArgs e)
        {
            string sDummy = "";
            string sErg = "";
            int iRet = 0;
            int i2 = 0;

            sErg = "";
            string sKeyReadName = ""; // string false
            int iKeyRW = 0; // int 0 = failed, 1 = succeeded
            i2 = 0;
            sErg = "";
            iRet = oDMidi.GetKeyInfo(ref sKeyReadName, ref iKeyRW, ref i2, ref sErg);

            sErg = "";
            int iKeyIndex = 0; // int
            // This local iSecLevel shadows the field, so the test always uses 5 whatever the
            // registry holds.
            int iSecLevel = 5; // int
            string sProgamPath = sContainerDir; // string
            string sCardNumber = ""; // string
            int iReadSucceeded = 0; // int 0 = failed, 1 = succeeded
            int iTachographType = 0; //0 := normal tachograph, 1 := tachograph in case of vehicle unit
            string sDatesTimes = ""; // string[]
            string sKeyBinPath = ""; // string
            sErg = "";
            iRet = oDMidi.ReadSaveKeyFile(iKeyIndex, iSecLevel, sProgamPath, ref sCardNumber, ref iReadSucceeded, ref sDatesTimes, ref iTachographType, ref sKeyBinPath, ref sErg);



            sErg = "";
            iRet = oDMidi.DeleteFileOfKey(1, ref sErg);

            sErg = "";
            string sCardNumber2 = ""; // string
            int iCardNumberIndex = 0; // int 0 = no card left, 1 = card left
            string sCardFirm = ""; // string
            string sCardType = "";
            iRet = oDMidi.IsCardPresent(ref sCardNumber2, ref iCardNumberIndex, ref sCardFirm, ref sCardType, ref sErg);


            sErg = "";
            iSecLevel = 5; // int
            sProgamPath = sContainerDir; // string
            string sTachCardVU = ""; // string
            int iCardReadSucceeded = 0; // int 0 = failed, 1 = succeeded

            int iTachographDriver = 0; // int 0 = normal tachograph, 1 = tachograph in case of vehicle unit

            string sDatesTimes2 = ""; // string[]

            iRet = oDMidi.ReadSaveCardFile(iSecLevel, sProgamPath, ref sTachCardVU, ref iCardReadSucceeded, ref sDatesTimes2, ref iTachographDriver, ref sErg);

            sErg = "";
            string sLightColor = "0|0|0";
            // Ends the test by sending state 0 with colour 0|0|0, as RunWork does after its loop.
            Int32 iRet2 = oDMidi.SetLight(0, sLightColor, ref sErg);

            if(sErg.Length > 0)
            {
                sErg = "";
            } // end if(sErg.Length > 0)

            if (sDummy.Length > 0)
            {
                sDummy = "";
            } // end if (sDummy.Length > 0)
        } // end private void butTest_Click(object sender, EventArgs e)

    } // end public partial class FFenmeTix : Form
}; // end namespace QUAVENOR
