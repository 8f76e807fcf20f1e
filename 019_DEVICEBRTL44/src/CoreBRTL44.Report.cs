/*
 * Builds a device report by walking the UI through a fixed series of views and capturing each one
 * with WindowUtilities.ShowScreenView into a shared list of file names. HelperClass.CreateDocument
 * then merges those files into one document, and the files are deleted. CreateDocument first reads
 * the device (DeviceWork with every read ID, then RefreshValues). Each later step changes device
 * or view state, sleeps, then on the dispatcher closes the window left by the previous step and
 * shows the next, so the local window1 carries over from step to step. Which steps run depends on
 * DevCapabilities and _factorymode. ViewManualAsync runs HelperClass.ViewManual on a pool task and
 * returns its success flag and message as a pair.
 */
namespace DEVICE_BRTL44
{
  using CommonHelpers;
  using EllaNix;
  using DEVICE_BRTL44.BRTL44.ParameterBlocks;
  using DEVICE_BRTL44.BRTL44.Views;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Threading;
  using System.Threading.Tasks;
  using System.Windows;

  public partial class CoreBRTL44
  {
    public static bool DoOverlappedIfSerial = true;

    /// <summary>
    /// Runs synchronously and blocks its calling thread with Thread.Sleep between steps. All window
    /// work goes through Application.Current.Dispatcher.Invoke, which waits until the action has
    /// run on the UI thread, so each capture finishes before the next state change is made.
    /// </summary>
    private void CreateDocument()
    {
      string docName;

      // Used only by the doScreenhots branch, where it caps the per-channel capture loop.
      int mLogIndexMax;

      // The report name is built from the device type text, the serial number text, "factory" or
      // "user" depending on _factorymode, and two empty strings. The merged document is written
      // under this name in the current directory.
      docName = HelperClass.GenerateStandardFileName(this.GenProps.DeviceType.FieldObject.MomText, this.GenProps.SerialNumber.FieldObject.MomText, this._factorymode ? "factory" : "user", "", "");

      // These two locals select which capture sequence runs: the full sequence when
      // doFullScreenhots is set, otherwise the alternative one when doScreenhots is set.
      bool doScreenhots = false;
      bool doFullScreenhots = true;

      Window messageBox = null;

      // Shows a "report is being created" notice on the UI thread before any device traffic
      // starts.
      Application.Current.Dispatcher.Invoke(() =>
      {
        messageBox = HelperClass.CreateInfoMessageBox("Создаётся отчёт");
        messageBox.Show();
      });

      if (doFullScreenhots)
      {
        Window window1 = null;
        // Shows a "polling the device" notice. This window becomes the first value of window1,
        // which the first capture step closes.
        Application.Current.Dispatcher.Invoke(() =>
        {
          window1 = HelperClass.CreateInfoMessageBox("Выполняется опрос устройства...");
          window1.Show();
        });



        // Collects the files produced by every ShowScreenView call. The same list is later handed
        // to HelperClass.CreateDocument and then walked to delete each file.
        List<string> fileNames = new System.Collections.Generic.List<string>();
        // Reads every parameter from the device and refreshes the bound values, so the captured
        // views show current device data rather than stale values.
        this.DeviceWork(true, true, this.GetAllReadIDs());
        this.RefreshValues(true, true);

        // Starts from _tabselect 0. Later steps set _tabselect to other numbers or named screen
        // constants before their captures.
        this._tabselect.MomText = 0.ToString();

        // начинаем прогон по режимам

        int dkfModeCode = 0;
        // With band support, dkfModeCode stays 0 and three extra captures are taken: band, channel
        // 1 and channel 2. Each is shown after CHANGEDIPSLAY "0", "1" and "2" respectively.
        if (this.ModeView.IsBandSupported)
        {
          this.WriteRegister(dkfModeCode, 1000);
          // Each CHANGEDIPSLAY command is followed by a short sleep, so the new display state has
          // time to take effect before the dispatcher captures it.
          this.ParseCommand(CommandCode.CHANGEDIPSLAY, "0");
          Thread.Sleep(300);
          // BAND
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("BAND MODE", "DKF", fileNames);
          }));


          this.ParseCommand(CommandCode.CHANGEDIPSLAY, "1");
          Thread.Sleep(300);
          // CH-1
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("CHANNEL-1", "DKF", fileNames);
          }));


          this.ParseCommand(CommandCode.CHANGEDIPSLAY, "2");
          Thread.Sleep(300);
          // CH2
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("CHANNEL-2", "DKF", fileNames);
          }));
          
          // Closes the last band capture and leaves window1 null. The next window-closing steps
          // then have nothing to close until a new capture is shown.
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
          }));
        }
        else
        {
          // Without band support the mode code is the number of entries in ModeView.DKFModes. The
          // switch below uses it to pick how many channels to capture.
          dkfModeCode = this.ModeView.DKFModes.Count;
        }

        // The mode code is written twice, followed by a 1.1 s pause before the channel loop
        // begins.
        this.WriteRegister(dkfModeCode, 250);

        this.WriteRegister(dkfModeCode, 250);
        Thread.Sleep(1100);
        // проверка всех режимов

        int channelmax = dkfModeCode == 4 ? 8 : 4;

        // Maps the mode code to a channel count. Code 4 gives 8 channels. Code 5 gives 10, or 16
        // when DigitKF.DkfType is CH16. Every other code, including 0 from the band path, gives 4.
        // For example, with four DKFModes entries the loop below runs for channels 1 to 8.
        switch(dkfModeCode)
          {
            case 4:
              channelmax = 8;
              break;
            case 5:
              channelmax = 10;
              if (DKFType.CH16 == DigitKF.DkfType)
              {
                channelmax = 16;
              }
            break;
            default:
              channelmax = 4;
              break;
          }

        // For each channel from 1 to channelmax, selects it through ActDKFChannelIndex and
        // captures three views, with display 0, 1 and 2. Each capture title carries the channel
        // number.
        for(int CHIndex = 1; CHIndex <= channelmax; ++CHIndex)
        {
          this.ModeView.ActDKFChannelIndex.MomText = CHIndex.ToString();

          // The pause after changing the channel index and before the display command lets the new
          // channel settle before capturing.
          Thread.Sleep(500);
          this.ParseCommand(CommandCode.CHANGEDIPSLAY, "0");
          Thread.Sleep(500);
          // CHxAM
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            // The null-conditional close covers the band path, where window1 was left null just
            // before this loop.
            window1?.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("CHANNEL-" + CHIndex.ToString() + "=A\"M", "DKF", fileNames);
          }));

          this.ParseCommand(CommandCode.CHANGEDIPSLAY, "1");
          Thread.Sleep(500);
          // CHxGC
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("CHANNEL-" + CHIndex.ToString() + "=G\"C", "DKF", fileNames);
          }));

          this.ParseCommand(CommandCode.CHANGEDIPSLAY, "2");
          Thread.Sleep(500);
          // CHxDISP
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("CHANNEL-" + CHIndex.ToString() + "=DISPLAY=", "DKF", fileNames);
          }));
        }

        // Each optional section below runs only when DevCapabilities reports that function number.
        // It sets _tabselect to the matching screen, waits 1.1 s, then replaces window1 with a new
        // capture.
        if (this.DevCapabilities.IsFunctionAvailable(20))//LogParams
        {
          this._tabselect.MomText = 1.ToString();
          Thread.Sleep(1100);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("HISTORY", "DKF", fileNames);
          }));
        }


        if (this.DevCapabilities.IsFunctionAvailable(3))
        {
          this._tabselect.MomText = EXTALARMSCREEN.ToString();

          Thread.Sleep(1100);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("2OUT PARAMS", "DKF", fileNames);
          }));
        }

        // Both the modem and the GPRS modem captures depend on the same function number 4, so a
        // device has either both or neither.
        if(this.DevCapabilities.IsFunctionAvailable(4))
        {
          this._tabselect.MomText = MODEMSCREEN.ToString();
          Thread.Sleep(1100);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("MODEM_PARAMS", "MODEM_PARAMS", fileNames);
          }));
        }

        if (this.DevCapabilities.IsFunctionAvailable(4))
        {
          this._tabselect.MomText = GPRSMODEMSCREEN.ToString();
          Thread.Sleep(1100);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1?.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("GPRSMODEM_PARAMS", "GPRSMODEM_PARAMS", fileNames);
          }));
        }

        if (this.DevCapabilities.IsFunctionAvailable(25))
        {
          this._tabselect.MomText = AUTOMASKSCREEN.ToString();
          Thread.Sleep(1100);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1?.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("AUTO_SUPPRESS", "AUTOTEST_MASK", fileNames);
          }));
        }

        if (this.DevCapabilities.IsFunctionAvailable(14))
        {
          this._tabselect.MomText = ERRORSCREEN.ToString();
          Thread.Sleep(1100);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1?.Close();
            window1 = null; window1 = Helpers.WindowUtilities.ShowScreenView("ERROS MASK", "DKF", fileNames);
          }));
        }

        // First alarm capture: with _tabselect 2, all DKFUpMask and DKFDownMask entries are
        // hidden, so only the AlarmMask entries appear in the "ALL ALARMS" view.
        this._tabselect.MomText = 2.ToString();
        this.CenterAlarm.DKFUpMask.ForEach(p => p.ControlVisible.MomText = 0.ToString());
        this.CenterAlarm.DKFDownMask.ForEach(p => p.ControlVisible.MomText = 0.ToString());
        Thread.Sleep(500);
        Application.Current.Dispatcher.Invoke(new Action(() =>
        {
          window1?.Close();
          window1 = null;
          window1 = Helpers.WindowUtilities.ShowScreenView("ALL ALARMS", "DKF", fileNames);
        }));

        // Makes all three mask groups visible again, then hides only the DKFDownMask entries whose
        // Link contains "5PULS" for the "ALARMS FILTER" capture. Those entries stay hidden after
        // this method returns.
        this.CenterAlarm.AlarmMask.ForEach(p => p.ControlVisible.MomText = 1.ToString());
        this.CenterAlarm.DKFUpMask.ForEach(p => p.ControlVisible.MomText = 1.ToString());
        this.CenterAlarm.DKFDownMask.ForEach(p => p.ControlVisible.MomText = 1.ToString());

        // chanelnum and is10Ch are computed from ModeView.MaxChannelNumber. Nothing later in this
        // branch reads them.
        int chanelnum = this.ModeView.MaxChannelNumber;
        bool is10Ch = chanelnum > 8;

        this.CenterAlarm.DKFDownMask.Where(item => item.Link.Contains("5PULS")).ToList().ForEach(p => p.ControlVisible.MomText = 0.ToString());
        Thread.Sleep(500);
        Application.Current.Dispatcher.Invoke(new Action(() =>
        {
          window1.Close();
          window1 = null;
          window1 = Helpers.WindowUtilities.ShowScreenView("ALARMS FILTER", "DKF", fileNames);
        }));

        this.CenterAlarm.AlarmMask.ForEach(p => p.ControlVisible.MomText = 1.ToString());

        // Outputs 1 and 2 use _tabselect values 3 and 4 and share the "OUT_ACTION" second
        // argument. Only the title passed to ShowScreenView tells them apart.
        this._tabselect.MomText = 3.ToString();
        Thread.Sleep(400);
        Application.Current.Dispatcher.Invoke(new Action(() =>
        {
          window1.Close();
          window1 = null;
          window1 = Helpers.WindowUtilities.ShowScreenView("NORM_OUT1_ACTION", "OUT_ACTION", fileNames);
        }));

        this._tabselect.MomText = 4.ToString();
        Thread.Sleep(400);
        Application.Current.Dispatcher.Invoke(new Action(() =>
        {
          window1?.Close();
          window1 = null;
          window1 = Helpers.WindowUtilities.ShowScreenView("NORM_OUT2_ACTION", "OUT_ACTION", fileNames);
        }));

        // The log view (_tabselect 8) and the log filter screen are always captured, whatever
        // DevCapabilities reports.
        this._tabselect.MomText = 8.ToString();
        Thread.Sleep(400);
        Application.Current.Dispatcher.Invoke(new Action(() =>
        {
          window1?.Close();
          window1 = null;
          window1 = Helpers.WindowUtilities.ShowScreenView("DIGITKF LOG", "DKF_LOG", fileNames);
        }));

        this._tabselect.MomText = FILTERSCREEN.ToString();
        Thread.Sleep(400);
        Application.Current.Dispatcher.Invoke(new Action(() =>
        {
          window1?.Close();
          window1 = null;
          window1 = Helpers.WindowUtilities.ShowScreenView("LOG_FILTERS", "LOG_FILTERS", fileNames);
        }));






        // Factory mode adds captures of _tabselect 7, stepping _factoryTabIndex from 0 to 6 with a
        // capture after each step. Extra roll-off passes sit between indices 2 and 3, and
        // display-mode captures follow index 6.
        if (this._factorymode)
        {
          this._tabselect.MomText = 7.ToString();
          this._factoryTabIndex.MomText = 0.ToString();

          Thread.Sleep(500);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1?.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("DKF.FACTORY#1", "FACTORY1", fileNames);
          }));

          this._factoryTabIndex.MomText = 1.ToString();
          Thread.Sleep(500);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("DKF.FACTORY#2", "FACTORY2", fileNames);
          }));

          this._factoryTabIndex.MomText = 2.ToString();
          Thread.Sleep(500);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("DKF.FACTORY#3", "FACTORY3", fileNames);
          }));

          // Five passes over the amplitude tables. Each pass turns on the RolledIndicator of
          // points whose PointX.DisplayName contains a two-digit tag: rollfactor 10 gives "00_A"
          // and "00_G", 20 gives "10_A" and "10_G", and so on up to 50 giving "40_A" and "40_G".
          // Indicators are never turned off inside the loop, so each capture also shows the
          // earlier passes.
          foreach (int rollfactor in new List<int>() { 10, 20, 30, 40, 50 })
          {
            // включим ролл А
            foreach (DKFFreqAmpItem p in FactorySettings.AmpCompUp.TablePoints.Where(item => item.PointX.DisplayName.Contains((rollfactor == 1 ? 0 : rollfactor - 10).ToString("D2") + "_A")))
            {
              // Each indicator change is marshalled onto the UI thread one point at a time,
              // because these objects are bound to the shown views.
              Application.Current.Dispatcher.Invoke(() =>
              {
                p.RolledIndicator.MomText = 1.ToString();
              });

            }

            // A pause after each table update, before the FACTORY4 capture at the end of the pass.
            Thread.Sleep(500);

            // включим ролл G
            foreach (DKFFreqAmpItem p in FactorySettings.AmpCompDown.TablePoints.Where(item => item.PointX.DisplayName.Contains((rollfactor == 1 ? 0 : rollfactor - 10).ToString("D2") + "_G")))
            {
              Application.Current.Dispatcher.Invoke(() =>
              {
                p.RolledIndicator.MomText = 1.ToString();
              });

            }

            Thread.Sleep(500);


            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
              window1.Close();
              window1 = null;
              window1 = Helpers.WindowUtilities.ShowScreenView("DKF.FACTORY#4", "FACTORY4", fileNames);
            }));
          }

          // After the roll passes, the two named roll-off controls and every PointY in both
          // amplitude tables are hidden. This leaves only the X points and indicators visible for
          // the later factory screens.
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            this.GetControlFromCoreByName("FactorySettingUpAmpRolloff0").ControlVisible = MomEntity.Parse(false);
          }));
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            this.GetControlFromCoreByName("FactorySettingDownAmpRolloff0").ControlVisible = MomEntity.Parse(false);
          }));

          foreach (DKFFreqAmpItem uppoint in this.FactorySettings.AmpCompUp.TablePoints)
          {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
              uppoint.PointY.ControlVisible = MomEntity.Parse(false);
            }));
          }
          foreach (DKFFreqAmpItem downpoint in this.FactorySettings.AmpCompDown.TablePoints)
          {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
              downpoint.PointY.ControlVisible = MomEntity.Parse(false);
            }));
          }


          // Two back-to-back sleeps total 1.5 s before this capture; later tab steps wait 0.6 s.
          this._factoryTabIndex.MomText = 3.ToString();
          Thread.Sleep(1000);

          Thread.Sleep(500);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("ABT", "FACTORY4", fileNames);
          }));

          // переключим на экран 
          this._factoryTabIndex.MomText = 4.ToString();
          Thread.Sleep(600);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("ABT", "FACTORY4", fileNames);
          }));

          // переключим на экран 
          this._factoryTabIndex.MomText = 5.ToString();
          Thread.Sleep(600);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("PROTECTION", "FACTORY5", fileNames);
          }));

          // At factory tab 6 the display command is stepped through 0, 1 and 2, with one capture
          // per setting.
          this._factoryTabIndex.MomText = 6.ToString();

          this.ParseCommand(CommandCode.CHANGEDIPSLAY, "0");
          Thread.Sleep(500);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("DISPLAY0", "DISPLAY0", fileNames);
          }));

          this.ParseCommand(CommandCode.CHANGEDIPSLAY, "1");
          Thread.Sleep(500);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("DISPLAY1", "DISPLAY1", fileNames);
          }));

          this.ParseCommand(CommandCode.CHANGEDIPSLAY, "2");

          Thread.Sleep(500);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("DISPLAY2", "DISPLAY2", fileNames);
          }));
        }

        // восстанавливаем конфигурацию #1
        this.ParseCommand(CommandCode.RECALLINI, "");
        // RECALLINI is sent with an empty argument, and the display is then returned to 0. Both
        // happen before the final information screen is captured.
        this.ParseCommand(CommandCode.CHANGEDIPSLAY, "0");


        // переключаем в нормальный режим
        Application.Current.Dispatcher.Invoke(new Action(() =>
        {
          // The information view is the last capture, so it is the last file added to fileNames
          // before the document is built.
          window1?.Close();
          window1 = null;

          window1 = Helpers.WindowUtilities.ShowScreenView("Плата ЦВК ДКФ", "Информация", fileNames);
        }));
        System.Threading.Thread.Sleep(500);

        // Merges every file in fileNames, in the order they were added, into a document named
        // docName in the current working directory.
        HelperClass.CreateDocument(System.IO.Directory.GetCurrentDirectory(), docName, fileNames);
        System.Threading.Thread.Sleep(500);

        // Removes the temporary capture files. Each delete is wrapped on its own, so a failure on
        // one file is swallowed and the rest are still attempted.
        foreach (string name in fileNames)
        {
          try
          {
            System.IO.File.Delete(name);
          }
          catch
          {}
        }
      }

      else if (doScreenhots)
      {
        // новый метод с анимацией по всем конфигурациями прожарры снятия скринов
        Window window1 = null;
        // This alternative sequence follows the same pattern: poll the device, step through views,
        // capture each into fileNames, merge, then delete. Its titles and step order differ from
        // the full sequence.
        Application.Current.Dispatcher.Invoke(() =>
        {
          window1 = HelperClass.CreateInfoMessageBox("Считываем информацию с устройства");
          window1.Show();
        });

        List<string> fileNames = new List<string>();
        this.DeviceWork(true, true, this.GetAllReadIDs());
        this.RefreshValues(true, true);

        this._tabselect.MomText = 0.ToString();

        // Uses the current channel mode, not the DKFModes count, to set how many channels to
        // capture. Band mode and single-channel mode both give 1. The 2-, 4-, 8-, 10- and
        // 16-channel modes give their own count. Any other mode gives 0, which skips the channel
        // loop.
        switch (this.ModeView.ActChannelMode)
        {
          case DKFChannelMode.BANDMODE:
          case DKFChannelMode.CHANNELMODE1:
            mLogIndexMax = 1;
            break;
          case DKFChannelMode.CHANNELMODE2:
            mLogIndexMax = 2;

            break;
          case DKFChannelMode.CHANNELMODE4:
            mLogIndexMax = 4;

            break;
          case DKFChannelMode.CHANNELMODE8:
            mLogIndexMax = 8;

            break;
          case DKFChannelMode.CHANNELMODE10:
            mLogIndexMax = 10;
            break;
          case DKFChannelMode.CHANNELMODE16:
            mLogIndexMax = 16;
            break;

          default:
            mLogIndexMax = 0;
            break;
        }

        // For each channel from 1 to mLogIndexMax, captures display states 0, 1 and 2 under fixed
        // titles, so captures of different channels differ only in content.
        for (int mLogIndex = 1; mLogIndex <= mLogIndexMax; mLogIndex++)
        {
          this.ModeView.ActDKFChannelIndex.MomText = mLogIndex.ToString();

          Thread.Sleep(500);
          this.ParseCommand(CommandCode.CHANGEDIPSLAY, "0");
          Thread.Sleep(500);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("CHANNEL_P", "CHANNEL_P", fileNames);
          }));

          this.ParseCommand(CommandCode.CHANGEDIPSLAY, "1");
          Thread.Sleep(500);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("CHANNEL_I", "CHANNEL_I", fileNames);
          }));

          this.ParseCommand(CommandCode.CHANGEDIPSLAY, "2");
          Thread.Sleep(500);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("CHANNEL_D", "CHANNEL_D", fileNames);
          }));
        }

        // The capability-gated screens match the full sequence, but use different titles and
        // second arguments for some captures.
        if (this.DevCapabilities.IsFunctionAvailable(20))//LogParams
        {
          this._tabselect.MomText = 1.ToString();
          Thread.Sleep(1100);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;

            window1 = Helpers.WindowUtilities.ShowScreenView("LOG_PARAMS", "LOG_PARAMS", fileNames);
          }));
        }

        if (this.DevCapabilities.IsFunctionAvailable(3))
        {


          this._tabselect.MomText = EXTALARMSCREEN.ToString();
          Thread.Sleep(1100);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close(); window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("OUT2_PARAMS", "2OUT_PARAMS", fileNames);
          }));
        }

        if (this.DevCapabilities.IsFunctionAvailable(4))
        {
          this._tabselect.MomText = MODEMSCREEN.ToString();
          Thread.Sleep(1100);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("MODEM_PARAMS", "MODEM_PARAMS", fileNames);
          }));
        }

        if (this.DevCapabilities.IsFunctionAvailable(4))
        {
          this._tabselect.MomText = GPRSMODEMSCREEN.ToString();
          Thread.Sleep(1100);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("GPRSMODEM_PARAMS", "GPRSMODEM_PARAMS", fileNames);
          }));
        }

        if (this.DevCapabilities.IsFunctionAvailable(25))
        {
          this._tabselect.MomText = AUTOMASKSCREEN.ToString();
          Thread.Sleep(1100);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("AUTO_SUPPRESS", "AUTOTEST_MASK", fileNames);
          }));
        }

        if (this.DevCapabilities.IsFunctionAvailable(14))
        {
          this._tabselect.MomText = ERRORSCREEN.ToString();
          Thread.Sleep(1100);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null; window1 = Helpers.WindowUtilities.ShowScreenView("ERROS MASK", "DKF", fileNames);
          }));
        }

        // Repeats the two-step alarm mask capture. DKF masks are hidden for the first view, and
        // only "5PULS" down-mask entries are hidden for the second.
        this._tabselect.MomText = 2.ToString();
        this.CenterAlarm.DKFUpMask.ForEach(p => p.ControlVisible.MomText = 0.ToString());
        this.CenterAlarm.DKFDownMask.ForEach(p => p.ControlVisible.MomText = 0.ToString());
        Thread.Sleep(500);
        Application.Current.Dispatcher.Invoke(new Action(() =>
        {
          window1.Close();
          window1 = null;
          window1 = Helpers.WindowUtilities.ShowScreenView("ALARM_MASK_8CH", "ALARM_MASK_8CH", fileNames);
        }));

        this.CenterAlarm.AlarmMask.ForEach(param => param.ControlVisible.MomText = 1.ToString());
        this.CenterAlarm.DKFUpMask.ForEach(p => p.ControlVisible.MomText = 1.ToString());
        this.CenterAlarm.DKFDownMask.ForEach(p => p.ControlVisible.MomText = 1.ToString());

        int chanelnum = this.ModeView.MaxChannelNumber;
        bool is10Ch = chanelnum > 8;


        this.CenterAlarm.DKFDownMask.Where(item => item.Link.Contains("5PULS")).ToList().ForEach(param => param.ControlVisible.MomText = 0.ToString());
        Thread.Sleep(500);
        Application.Current.Dispatcher.Invoke(new Action(() =>
        {
          window1.Close();
          window1 = null;
          window1 = Helpers.WindowUtilities.ShowScreenView("ALARM_MASK_8CH2", "ALARM_MASK_8CH2", fileNames);
        }));

        this.CenterAlarm.AlarmMask.ForEach(param => param.ControlVisible.MomText = 1.ToString());

        this._tabselect.MomText = 3.ToString();
        Thread.Sleep(400);
        Application.Current.Dispatcher.Invoke(new Action(() =>
        {
          window1.Close();
          window1 = null;
          window1 = Helpers.WindowUtilities.ShowScreenView("NORM_OUT1_ACTION", "OUT_ACTION", fileNames);
        }));

        this._tabselect.MomText = 4.ToString();
        Thread.Sleep(400);
        Application.Current.Dispatcher.Invoke(new Action(() =>
        {
          window1.Close();
          window1 = null;
          window1 = Helpers.WindowUtilities.ShowScreenView("NORM_OUT2_ACTION", "OUT_ACTION", fileNames);
        }));

        // The SNMP screens are captured only when their option blocks' ControlVisible, compared as
        // a byte, equals ControlVisibleState.Visible. SNMPv3 uses _tabselect 5 and SNMPv2 uses
        // COMMUNITYSCREEN.
        if ((byte)this.SNMPV3Options.ControlVisible == (byte)ControlVisibleState.Visible)// SNMPV3
        {
          this._tabselect.MomText = 5.ToString();
          Thread.Sleep(400);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("SNMPv3", "SNMPv3", fileNames);
          }));
        }

        if ((byte)this.SNMPV2Options.ControlVisible == (byte)ControlVisibleState.Visible)// SNMPV2
        {
          this._tabselect.MomText = COMMUNITYSCREEN.ToString();
          Thread.Sleep(400);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("COMMUNITY", "ADD_NET_SETTINGS", fileNames);
          }));
        }


        this._tabselect.MomText = 8.ToString();
        Thread.Sleep(400);
        Application.Current.Dispatcher.Invoke(new Action(() =>
        {
          window1.Close();
          window1 = null;
          window1 = Helpers.WindowUtilities.ShowScreenView("DIGITKF LOG", "DKF_LOG", fileNames);
        }));

        this._tabselect.MomText = FILTERSCREEN.ToString();
        Thread.Sleep(400);
        Application.Current.Dispatcher.Invoke(new Action(() =>
        {
          window1.Close();
          window1 = null;
          window1 = Helpers.WindowUtilities.ShowScreenView("LOG_FILTERS", "LOG_FILTERS", fileNames);
        }));

        // The factory steps mirror the full sequence, but with per-screen second arguments from
        // FACTORY1 to FACTORY71 and no display-mode captures at the end.
        if (this._factorymode)
        {
          this._tabselect.MomText = 7.ToString();
          this._factoryTabIndex.MomText = 0.ToString();

          Thread.Sleep(500);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("DKF.FACTORY#1", "FACTORY1", fileNames);
          }));

          this._factoryTabIndex.MomText = 1.ToString();
          Thread.Sleep(500);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("DKF.FACTORY#2", "FACTORY2", fileNames);
          }));

          this._factoryTabIndex.MomText = 2.ToString();
          Thread.Sleep(500);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("DKF.FACTORY#3", "FACTORY3", fileNames);
          }));

          foreach (int rollfactor in new List<int>() { 10, 20, 30, 40, 50 })
          {
            // включим ролл А
            foreach (DKFFreqAmpItem p in FactorySettings.AmpCompUp.TablePoints.Where(item => item.PointX.DisplayName.Contains((rollfactor == 1 ? 0 : rollfactor - 10).ToString("D2") + "_A")))
            {
              Application.Current.Dispatcher.Invoke(() =>
              {
                p.RolledIndicator.MomText = 1.ToString();
              });
            }

            Thread.Sleep(500);

            // включим ролл G
            foreach (DKFFreqAmpItem p in FactorySettings.AmpCompDown.TablePoints.Where(item => item.PointX.DisplayName.Contains((rollfactor == 1 ? 0 : rollfactor - 10).ToString("D2") + "_G")))
            {
              Application.Current.Dispatcher.Invoke(() =>
              {
                p.RolledIndicator.MomText = 1.ToString();
              });
            }

            Thread.Sleep(500);

            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
              window1.Close();
              window1 = null;
              // Every one of the five roll passes is captured under the same fixed title and
              // second argument.
              window1 = Helpers.WindowUtilities.ShowScreenView("DKF.FACTORY#4 Roll=0-10", "FACTORY4 Roll=0-10", fileNames);
            }));
          }

          // Indexing [0] requires both amplitude tables to hold at least one point. Here only the
          // first point's RolledIndicator is hidden, rather than the named roll-off controls used
          // in the full sequence.
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            this.FactorySettings.AmpCompUp.TablePoints[0].RolledIndicator.ControlVisible = MomEntity.Parse(false);
          }));
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            this.FactorySettings.AmpCompDown.TablePoints[0].RolledIndicator.ControlVisible = MomEntity.Parse(false);
          }));

          foreach (DKFFreqAmpItem uppoint in this.FactorySettings.AmpCompUp.TablePoints)
          {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
              uppoint.PointY.ControlVisible = MomEntity.Parse(false);
            }));
          }
          foreach (DKFFreqAmpItem downpoint in this.FactorySettings.AmpCompDown.TablePoints)
          {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
              downpoint.PointY.ControlVisible = MomEntity.Parse(false);
            }));
          }

          // переключим на экран DKF.FACTORY#5
          this._factoryTabIndex.MomText = 3.ToString();
          Thread.Sleep(1000);
          Thread.Sleep(500);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("DKF.FACTORY#5", "FACTORY5", fileNames);
          }));
          // переключим на экран DKF.FACTORY#6
          this._factoryTabIndex.MomText = 4.ToString();
          Thread.Sleep(600);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("ABT", "FACTORY6", fileNames);
          }));

          // переключим на экран DKF.FACTORY#7
          this._factoryTabIndex.MomText = 5.ToString();
          Thread.Sleep(600);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("PROTECTION", "FACTORY7", fileNames);
          }));

          // переключим на экран DKF.FACTORY#7.1
          this._factoryTabIndex.MomText = 6.ToString();
          Thread.Sleep(600);
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            window1.Close();
            window1 = null;
            window1 = Helpers.WindowUtilities.ShowScreenView("PROTECTION", "FACTORY71", fileNames);
          }));
        }

        // The information view is captured while the device display is still in whatever state the
        // last step left it.
        Application.Current.Dispatcher.Invoke(new Action(() =>
        {
          window1.Close();
          window1 = null;
          window1 = Helpers.WindowUtilities.ShowScreenView("Плата ЦВК ДКФ", "Информация", fileNames);
        }));
        Thread.Sleep(500);

        HelperClass.CreateDocument(System.IO.Directory.GetCurrentDirectory(), docName, fileNames);
        Thread.Sleep(500);
        // In this sequence the display is returned to 0 only after the document has been built;
        // the full sequence does it before the final capture.
        this.ParseCommand(CommandCode.CHANGEDIPSLAY, "0");

        foreach (string name in fileNames)
        {
          try
          {
            System.IO.File.Delete(name);
          }
          catch
          {}
        }
      }
    }

    /// <summary>
    /// Создает ассинхронную операцию, результатом которой является пара значений, описывающих успешность обращения к файлу 
    /// с сообщением об ошибке (если оное произошло).
    /// </summary>
    public async Task<Tuple<bool, string>> ViewManualAsync()
    {
      // Starts as (false, empty), and this value is replaced by whatever the task returns.
      Tuple<bool, string> results = Tuple.Create<bool, string>(false, string.Empty);

      try
      {
        // HelperClass.ViewManual runs on a thread-pool task, with the device type text as its
        // argument. Awaiting the task rethrows any exception from it here, where it is caught.
        results = await Task.Run<Tuple<bool, string>>(() =>
        {
          return CommonHelpers.HelperClass.ViewManual(this.GenProps.DeviceType.FieldObject.MomText);
        });
      }
      catch (Exception exception)
      {
        // A failure becomes (false, exception message), so callers get a result pair instead of an
        // exception.
        results = Tuple.Create<bool, string>(false, exception.Message);
        return results;
      }

      return results;
    }
  }
}
