/*
 * Drives a borderless main window that reads feature-support and status bytes from
 * embedded-controller RAM through WMIEC, then lays out and shows only the feature buttons those
 * bytes allow. It also keeps the win-lock, light-bar and UPS toggle images in step with that
 * state. The constructor subscribes to WMI events and power-mode changes, builds the XAML, and
 * then loads the logo, the language dictionary and the EC state, in that order. The language step
 * must come before the EC step because it sets text_tune_ratio, which the button layout reads. WMI
 * events are handled off the UI thread and are marshalled through the dispatcher before they touch
 * controls or the static status fields. UPS state lives in the UPS class and is evaluated again on
 * resume and on the AC-to-battery event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using System.Management;
using System.Windows.Interop;
using System.ComponentModel;
using Microsoft.Win32;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Threading;

namespace MyAPP
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Backing field for Instance, filled on the first access of the getter; the constructor
        /// itself never assigns it.
        /// </summary>
        private static MainWindow instance;
        /// <summary>
        /// Bytes read from EC addresses 0x765 and 0x766; individual bits decide which features
        /// appear. A failed read leaves zero, which treats every feature tied to that byte as
        /// unsupported.
        /// </summary>
        private static byte SupportByteOne = 0;
        private static byte SupportByteTwo = 0;
        /// <summary>
        /// Byte read from EC address 0x768; bit 0x01 gives the initial win-lock state and bit 0x02
        /// the initial light-bar state.
        /// </summary>
        private static byte Status_Byte = 0;
        private static int WinLockStatus = -1;   //-1:unsupport, 0:switch off, 1:switch on
        private static int LightBarStatus = -1;  //-1:unsupport, 0:switch off, 1:switch on
        /// <summary>
        /// Set to 2 for tr-TR and 0 otherwise; the layout multiplies it by 10 for the label shift
        /// and by 20 for the label width.
        /// </summary>
        private static int text_tune_ratio = 0;  //fine tune for all text translation

        /// <summary>
        /// Returns the shared window, constructing it on first use; a window made directly with new
        /// is not stored here.
        /// </summary>
        public static MainWindow Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MainWindow();
                }

                return instance;
            }
        }

        /// <summary>
        /// Reads the LCID from HKLM, defaulting to 0x409, merges the matching language dictionary,
        /// and then reads an optional language-specific title from the same key.
        /// </summary>
        private void SetLanguageDictionary()
        {
            // Reset first so that a repeated call does not keep an earlier language's ratio.
            text_tune_ratio = 0;  //fine tune for all text translation
            int iLCID = 0x409;
            string szLanguage = "en-US";
            try
            {
                // Both the default argument and the swallowed exception leave 0x409; a stored
                // value that is not a boxed int fails the cast and also falls back.
                iLCID = (int)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, @"\OEM\MyApp", "LCID", 0x409);
            }
            catch
            {
            }

            ResourceDictionary dict = new ResourceDictionary();
            // For example, 0x41F loads tr-TR and sets the ratio to 2, while any unlisted LCID such
            // as 0x407 falls to en-US.
            switch (iLCID) 
            {
                case 0x409:
                    dict.Source = new Uri(@"..\Language\en-US.xaml", UriKind.Relative);
                    szLanguage = "en-US";
                    break;
                case 0x804:
                    dict.Source = new Uri(@"..\Language\zh-CN.xaml", UriKind.Relative);
                    szLanguage = "zh-CN";
                    break;
                case 0x411:
                    dict.Source = new Uri(@"..\Language\ja-JP.xaml", UriKind.Relative);
                    szLanguage = "ja-JP";
                    break;
                case 0x41F:
                    dict.Source = new Uri(@"..\Language\tr-TR.xaml", UriKind.Relative);
                    szLanguage = "tr-TR";
                    text_tune_ratio = 2;  //fine tune for all text translation
                    break;
                default:
                    dict.Source = new Uri(@"..\Language\en-US.xaml", UriKind.Relative);
                    szLanguage = "en-US";
                    break;
            }

            // Merged into the window's resources so that lookups on this window, including
            // FindResource, see the translated entries.
            this.Resources.MergedDictionaries.Add(dict);

            //Title Customization
            try
            {
                // For LCID 0x804 this reads the value named "Title_zh-CN".
                string szTitleItemName = "Title_" + szLanguage;
                // If the read yields null, the concatenation below still produces a single space.
                string szTitleName = (string)Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, @"\OEM\MyApp", szTitleItemName, null);
                Text_CustomizeName.Text = szTitleName + " ";  //Add ' ' for rendering issue (StackPanel exceeds Label's width failed)
            }
            catch
            {
            }
        }

        /// <summary>
        /// Packs the three flags into a 3-bit mask (MyColor 1, Macro 2, FanBoost 4) and places the
        /// enabled buttons at fixed left margins so the row stays centred. For example, MyColor
        /// plus FanBoost gives 5, which puts MyColor at 153 and FanTool at 353.
        /// </summary>
        private void InitializeMainGridButtonMargin(bool bMyColor, bool bMyMacro, bool bMyFanboost)
        {
            int iBtnConfig = (bMyColor ? 0x01 : 0x00) |
                             (bMyMacro ? 0x02 : 0x00) |
                             (bMyFanboost ? 0x04 : 0x00);

            // The labels move left by half the extra width, so they stay centred under the button.
            // For tr-TR (ratio 2) a label at 240 with width 120 becomes 220 with width 160, and
            // both have their centre at 300.
            int tune_to_left = text_tune_ratio * 10;
            int tune_to_width = text_tune_ratio * 20;

            switch (iBtnConfig)
            {
                // No feature is supported: only the error text is shown, and the visibility lines
                // below hide every button.
                case 0:
                    {
                        TextError.Visibility = System.Windows.Visibility.Visible;
                        break;
                    }
                // Single-button cases put the button at 253 and its label 13 px further left at
                // 240.
                case 1:  //show MyColor only
                    {
                        MyColorBtn.Margin = new Thickness(253, 85, 0, 0);
                        TextMyColor.Margin = new Thickness(240 - tune_to_left, 200, 0, 0);
                        TextMyColor.Width = 120 + tune_to_width;   //equal to button's width
                        break;
                    }
                case 2:  //show MacroKey only
                    {
                        MacroKeyBtn.Margin = new Thickness(253, 85, 0, 0);
                        TextMacroKey.Margin = new Thickness(240 - tune_to_left, 200, 0, 0);
                        TextMacroKey.Width = 120 + tune_to_width;   //equal to button's width
                        break;
                    }
                // Two-button cases use left margins 153 and 353, which are 200 apart.
                case 3:  //show MyColor and MacroKey
                    {
                        MyColorBtn.Margin = new Thickness(153, 85, 0, 0);
                        TextMyColor.Margin = new Thickness(140 - tune_to_left, 200, 0, 0);
                        TextMyColor.Width = 120 + tune_to_width;   //equal to button's width
                        MacroKeyBtn.Margin = new Thickness(353, 85, 0, 0);
                        TextMacroKey.Margin = new Thickness(340 - tune_to_left, 200, 0, 0);
                        TextMacroKey.Width = 120 + tune_to_width;   //equal to button's width
                        break;
                    }
                case 4:  //show FanBoost only
                    {
                        FanToolBtn.Margin = new Thickness(253, 85, 0, 0);
                        TextFanTool.Margin = new Thickness(240 - tune_to_left, 200, 0, 0);
                        TextFanTool.Width = 120 + tune_to_width;   //equal to button's width
                        break;
                    }
                case 5:
                    {
                        MyColorBtn.Margin = new Thickness(153, 85, 0, 0);
                        TextMyColor.Margin = new Thickness(140 - tune_to_left, 200, 0, 0);
                        TextMyColor.Width = 120 + tune_to_width;   //equal to button's width
                        FanToolBtn.Margin = new Thickness(353, 85, 0, 0);
                        TextFanTool.Margin = new Thickness(340 - tune_to_left, 200, 0, 0);
                        TextFanTool.Width = 120 + tune_to_width;   //equal to button's width
                        break;
                    }
                case 6:
                    {
                        MacroKeyBtn.Margin = new Thickness(153, 85, 0, 0);
                        TextMacroKey.Margin = new Thickness(140 - tune_to_left, 200, 0, 0);
                        TextMacroKey.Width = 120 + tune_to_width;   //equal to button's width
                        FanToolBtn.Margin = new Thickness(353, 85, 0, 0);
                        TextFanTool.Margin = new Thickness(340 - tune_to_left, 200, 0, 0);
                        TextFanTool.Width = 120 + tune_to_width;   //equal to button's width
                        break;
                    }
                // Three buttons sit at 70, 253 and 436, which are 183 apart.
                case 7:
                    {
                        MyColorBtn.Margin = new Thickness(70, 85, 0, 0);
                        TextMyColor.Margin = new Thickness(57 - tune_to_left, 200, 0, 0);
                        TextMyColor.Width = 120 + tune_to_width;   //equal to button's width
                        MacroKeyBtn.Margin = new Thickness(253, 85, 0, 0);
                        TextMacroKey.Margin = new Thickness(240 - tune_to_left, 200, 0, 0);
                        TextMacroKey.Width = 120 + tune_to_width;   //equal to button's width
                        FanToolBtn.Margin = new Thickness(436, 85, 0, 0);
                        TextFanTool.Margin = new Thickness(423 - tune_to_left, 200, 0, 0);
                        TextFanTool.Width = 120 + tune_to_width;   //equal to button's width
                        break;
                    }
            }

            // Visibility is applied after the switch from the flags alone; Hidden keeps each
            // control's layout space, unlike Collapsed.
            MyColorBtn.Visibility = bMyColor ? Visibility.Visible : Visibility.Hidden;
            TextMyColor.Visibility = bMyColor ? Visibility.Visible : Visibility.Hidden;

            MacroKeyBtn.Visibility = bMyMacro ? Visibility.Visible : Visibility.Hidden;
            TextMacroKey.Visibility = bMyMacro ? Visibility.Visible : Visibility.Hidden;

            FanToolBtn.Visibility = bMyFanboost ? Visibility.Visible : Visibility.Hidden;
            TextFanTool.Visibility = bMyFanboost ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Reads InstallLocation from a fixed uninstall key, appends "logo.ico", and replaces
        /// ImgLogo only when that file exists; any failure keeps the logo from the XAML. The name
        /// is appended directly, so the path lands inside the folder only when InstallLocation ends
        /// with a separator.
        /// </summary>
        private void SetCustomerLogo()
        {
            try
            {
                string szUninstallPath = @"\Microsoft\Windows\CurrentVersion\Uninstall\{B62409AB-421C-4004-BDFA-2CE25BDC9ECE}_is1";
                object oInstallLocation = Utility.RegistrySoftwareKeyRead(RegistryHive.LocalMachine, szUninstallPath, "InstallLocation", null);
                string szInstallLocation = (string)oInstallLocation + "logo.ico";
                // A missing file returns quietly and keeps the default image.
                if (!File.Exists(szInstallLocation))
                {
                    return;
                }

                // The Uri(string) constructor needs an absolute path; a relative one throws, and
                // the catch below swallows it.
                Uri iconUri = new Uri(szInstallLocation);
                this.ImgLogo.Source = new BitmapImage(iconUri);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the three EC bytes, lays out the feature buttons, sets the win-lock and light-bar
        /// state and images, and then evaluates UPS. It runs from the constructor and again on
        /// resume, so the window matches the hardware after sleep.
        /// </summary>
        private void InitializeMyAPPComponent()
        {
            //Step.1 Initialize Supported Functions
            try
            {
                object oSupportByteOne = 0;
                // A false return stores zero instead of the value; on success only the low byte is
                // kept.
                if (WMIEC.WMIReadECRAM(0x765, ref oSupportByteOne) == false)
                {
                    SupportByteOne = 0x00;
                }
                else
                {
                    // For example, a returned value of 0x1A8 is masked to 0xA8.
                    SupportByteOne = (byte)(Convert.ToUInt64(oSupportByteOne) & 0xFF);
                }

                object oSupportByteTwo = 0;
                if (WMIEC.WMIReadECRAM(0x766, ref oSupportByteTwo) == false)
                {
                    SupportByteTwo = 0x00;
                }
                else
                {
                    SupportByteTwo = (byte)(Convert.ToUInt64(oSupportByteTwo) & 0xFF);
                }

                object oStatusByte = 0;
                if (WMIEC.WMIReadECRAM(0x768, ref oStatusByte) == false)
                {
                    Status_Byte = 0x00;
                }
                else
                {
                    Status_Byte = (byte)(Convert.ToUInt64(oStatusByte) & 0xFF);
                }
            }
            catch
            {
                // An exception zeroes both support bytes, so every feature below is treated as
                // unsupported.
                SupportByteOne = 0x00;
                SupportByteTwo = 0x00;
            }
            // MyColor follows bit 0x04 of SupportByteTwo; Macro and FanBoost follow bits 0x08 and
            // 0x80 of SupportByteOne. For example, SupportByteOne 0x88 with SupportByteTwo 0x04
            // enables all three, which is layout case 7.
            InitializeMainGridButtonMargin((SupportByteTwo & 0x04) == 0x04, (SupportByteOne & 0x08) == 0x08, (SupportByteOne & 0x80) == 0x80);

            // Bit 0x20 of SupportByteOne marks win-lock as supported, and the current state then
            // comes from status bit 0x01.
            if ((SupportByteOne & 0x20) == 0x20)
            {
                WinLockStatus = ((Status_Byte & 0x01) == 0x01) ? 1 : 0;
                if (WinLockStatus == 1)
                {
                    WinLockScrollBtn.Content = this.FindResource("WinLock_Img_On");
                }
                else
                {
                    WinLockScrollBtn.Content = this.FindResource("WinLock_Img_Off");
                }
            }
            else
            {
                // A value of -1 makes WinLockScrollBtn_Click return without writing; the button
                // stays visible with its disabled image, unlike the light bar below.
                WinLockStatus = -1;
                WinLockScrollBtn.Content = this.FindResource("WinLock_Img_Disable");
            }

            // Bit 0x40 of SupportByteOne marks the light bar as supported, and the current state
            // then comes from status bit 0x02.
            if ((SupportByteOne & 0x40) == 0x40)
            {
                LightBarStatus = ((Status_Byte & 0x02) == 0x02) ? 1 : 0;
                if (LightBarStatus == 1)
                {
                    LightBarScrollBtn.Content = this.FindResource("LightBar_Img_On");
                }
                else
                {
                    LightBarScrollBtn.Content = this.FindResource("LightBar_Img_Off");
                }
            }
            else
            {
                // An unsupported light bar is hidden together with its label, and -1 also blocks
                // its click handler.
                LightBarStatus = -1;
                LightBarScrollBtn.Content = this.FindResource("LightBar_Img_Disable");
                LightBarScrollBtn.Visibility = System.Windows.Visibility.Hidden;
                TextLightBar.Visibility = System.Windows.Visibility.Hidden;
            }

            //Step.2 UPS Initialize
            UPS.LoadUPSRegistry();
            // UPS is enabled only when both checks pass; enabling applies the saved UPSStatus
            // through UPSSetAPHPMode, and otherwise the mode is forced off.
            if (UPS.UPSCheckPowerBat() && UPS.UPSCheckBatMode())
            {                                                     //no AC mode + Battery Mode
                UPS.UPSEnable = 1;
                if (UPS.UPSStatus == 1)
                {
                    UPS.UPSSetAPHPMode(true);
                }
                else
                {
                    UPS.UPSSetAPHPMode(false);
                }
            }
            else
            {
                UPS.UPSEnable = 0;       //enable = false
                UPS.UPSSetAPHPMode(false);
            }

            // Refreshes the UPS toggle to match the UPSEnable and UPSStatus just set.
            UPSUpdateLayout();
        }

        /// <summary>
        /// Event subscriptions come before InitializeComponent, but the named controls exist only
        /// after it, so the logo, language and EC steps follow it.
        /// </summary>
        public MainWindow()
        {
            this.ResizeMode = System.Windows.ResizeMode.NoResize;
            this.WindowStyle = System.Windows.WindowStyle.None;

            // The handler runs on a WMI thread and dispatches its control updates to the UI
            // thread.
            WMIEC.StartWMIReceiveEvent(new System.Management.EventArrivedEventHandler(WMIHandleEvent));

            SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);

            InitializeComponent();

            //Start MyAPP Tray
            Utility.CheckProcessExistAndCreate("MyAPPTray", new System.IO.FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).DirectoryName);

            SetCustomerLogo();

            // Must precede InitializeMyAPPComponent, which reads the text_tune_ratio set here.
            SetLanguageDictionary();
            InitializeMyAPPComponent();
        }

        /// <summary>
        /// Only Resume triggers a fresh read of EC and UPS state; Suspend and StatusChange are
        /// ignored.
        /// </summary>
        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            if (e.Mode == PowerModes.Resume)
            {
                InitializeMyAPPComponent();
            }
        }

        /// <summary>
        /// Parses the event's "ULong" system property as a code and handles it synchronously on the
        /// UI thread through Dispatcher.Invoke. Codes not listed are ignored, and exceptions from
        /// parsing or from the dispatched work are caught and written to the console.
        /// </summary>
        private void WMIHandleEvent(object sender, EventArrivedEventArgs e)
        {
            try
            {
                // Going through ToString and ToInt32 means a value above Int32.MaxValue throws
                // OverflowException, which the catch below handles.
                int scancode = Convert.ToInt32(e.NewEvent.SystemProperties["ULong"].Value.ToString());
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    switch (scancode)
                    {
                        // The light-bar and win-lock codes report the EC's new state; this is
                        // where those toggle images change after a click handler writes EC RAM.
                        case 0x39:    //EC -> OS: Switch-on light effect
                            {
                                LightBarStatus = 1;
                                LightBarScrollBtn.Content = this.FindResource("LightBar_Img_On");
                                break;
                            }
                        case 0x3A:    // EC -> OS: Switch-off light effect
                            {
                                LightBarStatus = 0;
                                LightBarScrollBtn.Content = this.FindResource("LightBar_Img_Off");
                                break;
                            }
                        case 0x40:    // EC -> OS: Switch-on winlock
                            {
                                WinLockStatus = 1;
                                WinLockScrollBtn.Content = this.FindResource("WinLock_Img_On");
                                break;
                            }
                        case 0x41:    // EC -> OS: Switch-off winlock
                            {
                                WinLockStatus = 0;
                                WinLockScrollBtn.Content = this.FindResource("WinLock_Img_Off");
                                break;
                            }
                        // Re-evaluates the UPS conditions, acting only when UPSEnable actually
                        // changes. UPSSetAPHPMode is called only when UPSStatus is 1; with status
                        // 0 the mode is left as it is.
                        case 0xAB:    //AC -> Battery
                            {
                                // UPS_BvPowerUsage: UPS 是否有在使用 => 檢查有無UPS
                                // UPS_BvBatteryOnly: UPS 是否為 battery only 模式 => 沒有AC + 檢查有無UPS
                                if (UPS.UPSCheckPowerBat() && UPS.UPSCheckBatMode())
                                {
                                    // The guard means repeated events with the same outcome change
                                    // nothing.
                                    if (UPS.UPSEnable != 1)
                                    {
                                        UPS.UPSEnable = 1;
                                        if (UPS.UPSStatus == 1)
                                        {
                                            UPS.UPSSetAPHPMode(true);
                                        }
                                    }
                                }
                                else
                                {
                                    if (UPS.UPSEnable != 0)
                                    {
                                        UPS.UPSEnable = 0;
                                        if (UPS.UPSStatus == 1)
                                        {
                                            UPS.UPSSetAPHPMode(false);
                                        }
                                    }
                                }
                                // Runs on every 0xAB event, even when neither branch changed
                                // anything.
                                UPSUpdateLayout();
                                break;
                            }
                    }
                }));
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
                return;
            }
        }

        /// <summary>
        /// Stops the WMI event subscription that the constructor started.
        /// </summary>
        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            WMIEC.EndWMIRecieveEvent();
        }

        /// <summary>
        /// The window has no title bar (WindowStyle None), so dragging anywhere on it moves the
        /// window.
        /// </summary>
        private void MainWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void SmallBtn_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Looks up the "MyColor" window by title; if none exists, it starts the process from the
        /// MyColor subfolder and looks again. It then posts message 0x5447 with wParam 0x103. The
        /// other two feature buttons follow the same pattern with 0x203 and 0x303.
        /// </summary>
        private void MyColorBtn_Click(object sender, RoutedEventArgs e)
        {
            IntPtr hMyColorMainWindow = NativeMethod.FindWindow(null, "MyColor");
            if (hMyColorMainWindow == IntPtr.Zero)
            {
                string szPath = new System.IO.FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).DirectoryName + @"\MyColor";
                Utility.CheckProcessExistAndCreate("MyColor", szPath);
                hMyColorMainWindow = NativeMethod.FindWindow(null, "MyColor");
            }
            NativeMethod.PostMessage(hMyColorMainWindow, 0x5447u, 0x00000103, 0x00000000);
        }

        private void MacroKeyBtn_Click(object sender, RoutedEventArgs e)
        {
            // The window title and process name are "MyMacrokey" with a lowercase k, while the
            // folder is "MyMacroKey".
            IntPtr hMyMacroKeyMainWindow = NativeMethod.FindWindow(null, "MyMacrokey");
            if (hMyMacroKeyMainWindow == IntPtr.Zero)
            {
                string szPath = new System.IO.FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).DirectoryName + @"\MyMacroKey";
                Utility.CheckProcessExistAndCreate("MyMacrokey", szPath);
                hMyMacroKeyMainWindow = NativeMethod.FindWindow(null, "MyMacrokey");
            }
            NativeMethod.PostMessage(hMyMacroKeyMainWindow, 0x5447u, 0x00000203, 0x00000000);
        }

        private void FanToolBtn_Click(object sender, RoutedEventArgs e)
        {
            // The title and process name are "MyFanBoost", but the folder is "MyFan".
            IntPtr hMyFanMainWindow = NativeMethod.FindWindow(null, "MyFanBoost");
            if (hMyFanMainWindow == IntPtr.Zero)
            {
                string szPath = new System.IO.FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).DirectoryName + @"\MyFan";
                Utility.CheckProcessExistAndCreate("MyFanBoost", szPath);
                hMyFanMainWindow = NativeMethod.FindWindow(null, "MyFanBoost");
            }
            NativeMethod.PostMessage(hMyFanMainWindow, 0x5447u, 0x00000303, 0x00000000);
        }

        /// <summary>
        /// Ignored while win-lock is unsupported. Otherwise it reads EC 0x767, keeps only bit 0x80,
        /// adds 1 and writes the result back: a read of 0x85 writes 0x81, and a read of 0x05 writes
        /// 0x01. The image is not changed here; it waits for the EC's 0x40 or 0x41 event.
        /// </summary>
        private void WinLockScrollBtn_Click(object sender, RoutedEventArgs e)
        {
            if (WinLockStatus == -1)
            {
                return;
            }

            try
            {
                object oRAMValueWinLock = 0;
                // The return value is ignored; if the read fails the ref stays 0, so the write is
                // 0x01.
                WMIEC.WMIReadECRAM(0x767, ref oRAMValueWinLock);
                UInt64 ullRAMValueWinLock = Convert.ToUInt64(oRAMValueWinLock) & 0x80;
                WMIEC.WMIWriteECRAM(0x767, 0x00000001 + ullRAMValueWinLock);
            }
            catch
            {
                Console.WriteLine("WinLockScrollBtn_Click failed");
            }
        }

        /// <summary>
        /// Same pattern as win-lock but adds 2: a read of 0x83 writes 0x82. The image changes on
        /// the EC's 0x39 or 0x3A event.
        /// </summary>
        private void LightBarScrollBtn_Click(object sender, RoutedEventArgs e)
        {
            if (LightBarStatus == -1)
            {
                return;
            }

            try
            {
                object oRAMValueLightBar = 0;
                WMIEC.WMIReadECRAM(0x767, ref oRAMValueLightBar);
                UInt64 ullRAMValueLightBar = Convert.ToUInt64(oRAMValueLightBar) & 0x80;
                WMIEC.WMIWriteECRAM(0x767, 0x00000002 + ullRAMValueLightBar);
            }
            catch
            {
                Console.WriteLine("LightBarScrollBtn_Click failed");
            }
        }

        /// <summary>
        /// Ignored while UPS is disabled. Otherwise it flips UPSStatus between 0 and 1, applies the
        /// matching mode, saves it to the registry and refreshes the toggle; for example, status 0
        /// becomes 1 and calls UPSSetAPHPMode(true).
        /// </summary>
        private void UPSBarScrollBtn_Click(object sender, RoutedEventArgs e)
        {
            if (UPS.UPSEnable == 0)
            {
                return;
            }

            UPS.UPSStatus = (UPS.UPSStatus == 0) ? 1 : 0;
            UPS.UPSSetAPHPMode(UPS.UPSStatus == 1);
            UPS.SetUPSRegistry();
            UPSUpdateLayout();
        }

        /// <summary>
        /// Picks one of four images from UPSStatus and UPSEnable. When enabled, the button and both
        /// texts are shown; when disabled they are hidden, though the image is still set. The final
        /// else also covers any status or enable value other than 0 or 1.
        /// </summary>
        private void UPSUpdateLayout()
        {
            if ((UPS.UPSStatus == 1) && (UPS.UPSEnable == 1))
            {
                UPSScrollBtn.Content = this.FindResource("UPS_Img_On_Enable");
                UPSScrollBtn.Visibility = System.Windows.Visibility.Visible;
                TextUPS.Visibility = System.Windows.Visibility.Visible;
                TextUPSDescription.Visibility = System.Windows.Visibility.Visible;
            }
            else if ((UPS.UPSStatus == 1) && (UPS.UPSEnable == 0))
            {
                UPSScrollBtn.Content = this.FindResource("UPS_Img_On_Disable");
                UPSScrollBtn.Visibility = System.Windows.Visibility.Hidden;
                TextUPS.Visibility = System.Windows.Visibility.Hidden;
                TextUPSDescription.Visibility = System.Windows.Visibility.Hidden;
            }
            else if ((UPS.UPSStatus == 0) && (UPS.UPSEnable == 1))
            {
                UPSScrollBtn.Content = this.FindResource("UPS_Img_Off_Enable");
                UPSScrollBtn.Visibility = System.Windows.Visibility.Visible;
                TextUPS.Visibility = System.Windows.Visibility.Visible;
                TextUPSDescription.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                UPSScrollBtn.Content = this.FindResource("UPS_Img_Off_Disable");
                UPSScrollBtn.Visibility = System.Windows.Visibility.Hidden;
                TextUPS.Visibility = System.Windows.Visibility.Hidden;
                TextUPSDescription.Visibility = System.Windows.Visibility.Hidden;
            }
        }
    }
}
