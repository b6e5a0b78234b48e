/*
 * Downloads an over-the-air data update, shows its progress and swaps in the new database.
 * OnCreate binds the views and starts PerformOtaUpdate on a background task. That method fetches
 * metadata, downloads through the shared progress reporter and cancellation source, replaces the
 * database and stores the new data hash in user preferences. Every path ends in CloseView, which
 * cancels the shared token and, on the UI thread, sets an activity result that tells the caller
 * whether the update finished, was cancelled or failed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
#region Namespaces

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;

#endregion
using BelleRio.Mobile.Shared;

namespace BelleRio.Mobile.Android.Activities
{
    [Activity(Label = "@string/ApplicationName", Theme = "@style/CustomTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class UpdateAvailable : Activity
    {
        #region Controls

        private Button _btnCancel;
        private ProgressBar _prgMain;
        private TextView _txtProgess;

        #endregion

        private readonly IOtaUpdater _updater; 
        private readonly IUserPreferencesLoader _preferences; 
        /// <summary>
        /// Shared by the background task, the download and CloseView; cancelling it in CloseView
        /// stops a running download and makes PerformOtaUpdate return before it touches the
        /// database.
        /// </summary>
        private readonly CancellationTokenSource _cancellationToken;
        private readonly ILog _log; 

        /// <summary>
        /// Built on the first failure and reused, so later failures show the same dialog.
        /// </summary>
        private AlertDialog _downloadFailedDialog;
        private Progress<DownloadDataProgress> _progress;

        public UpdateAvailable()
        {
            _updater = new OtaUpdater();
            _cancellationToken = new CancellationTokenSource();
            _preferences = new UserPreferencesLoader();
            _log = new ConsoleLog();
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.updateavailable);

            BindControls();

            var settings = new AppConfig().GetSettings();
            // The update does network and file work, so it runs off the UI thread; any exception,
            // including one rethrown by the download's Result, is logged and turned into the
            // failure dialog.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    PerformOtaUpdate(settings);
                }
                catch (Exception ex)
                {
                    _log.Error("Update failed - {0}", ex);
                    ShowUpdateFailed();
                }
            }, _cancellationToken.Token);
        }

        private void BindControls()
        {
            _prgMain = FindViewById<ProgressBar>(Resource.Id.progressBar1);
            _txtProgess = FindViewById<TextView>(Resource.Id.txtProgress);
            _btnCancel = FindViewById<Button>(Resource.Id.btnUpdateCancel);

            _btnCancel.Click += Cancel_Clicked; 

            // Reports come from the download, so the handler posts its view changes through
            // RunOnUiThread.
            _progress = new Progress<DownloadDataProgress>();
            _progress.ProgressChanged += (sender, progress) =>
            {
                RunOnUiThread(
                    () =>
                        {
                            // The percentage is floored for the bar, so 42.7 becomes 42; the label
                            // uses whole KB, so 1,536,000 bytes / 1024 = 1500, shown with N0 as
                            // 1,500 in an English culture.
                            _prgMain.Progress = (int) Math.Floor(progress.PercentComplete);
                            _txtProgess.Text = string.Format("{0} KB / {1} KB",
                                                               (progress.BytesReceived/1024).ToString("N0"),
                                                               (progress.TotalBytes/1024).ToString("N0"));
                        });
            };

        }

        #region Event Handlers

        /// <summary>
        /// Called when one of the alert dialogs is displayed and the use selects back, we treat this the same
        /// as a cancellation. 
        /// </summary>
        public override void OnBackPressed()
        {
            // The base call begins finishing the activity, so CloseView's UI step sees IsFinishing
            // and skips SetResult; what still matters here is that CloseView cancels the token and
            // stops any running download.
            base.OnBackPressed();
            CloseView(CloseReason.Cancelled);
        }

        #endregion

        #region Private Methods
        private void Cancel_Clicked(object sender, EventArgs eventArgs)
        {
            CloseView(CloseReason.Cancelled);
        }

        private void PerformOtaUpdate(AppSettings settings)
        {
            // A VersionName that System.Version cannot parse throws here and ends in the failure
            // dialog through OnCreate's catch.
            var version = new Version(ApplicationContext.PackageManager.GetPackageInfo(ApplicationContext.PackageName, 0).VersionName);

            var prefs = _preferences.Load();
            // A null result is treated as nothing to install and closes as cancelled.
            var metadata = _updater.GetLatestMetadata(settings.OtaUpdatePath, version, prefs.LastDataHash);
            
            if (metadata == null)
            {
                _log.Info("No metadata, aborting");
                CloseView(CloseReason.Cancelled);
                return;
            }

            RunOnUiThread(() => _txtProgess.Text = "Downloading Update");

            // The download below blocks this background thread through Result until its task ends.
            var dbpath = new AppConfig().GetSystemDatabasePath();
            _log.Info("DB Path: {0}", dbpath);
            
            // download the new data
            var response = _updater.DownloadOtaUpdateAsync(metadata, _progress, _cancellationToken.Token).Result;

            // if we didnt sucessfully Download, the display a failed message
            if (!response.Success && !response.Cancelled)
            {
                // Only a failure not caused by cancellation shows the dialog; cancelled responses
                // fall through to the Database check.
                ShowUpdateFailed();
                return;
            }

            // If we were cancelled during the download, jus close the form 
            if (response.Database == null)
            {
                _log.Info("Cancelled during download aborting");
                CloseView(CloseReason.Cancelled);
                return;
            }


            // otherwise move on to the final phase 
            RunOnUiThread(() =>  _txtProgess.Text = "Updating Database");

            // canceling at this stage will cause a partioanlly updated database (not good) so we wont cancel at this point. 
            if (_cancellationToken.IsCancellationRequested)
            {
                // This is the last point where a cancel takes effect; ReplaceDatabase gets no
                // token.
                _log.Info("Cancelled during writing downloaded data to FileSystem");
                CloseView(CloseReason.Cancelled);
                return;
            }

            // replace the database
            _updater.ReplaceDatabase(dbpath, response.Database);
            
            // Reached only if ReplaceDatabase returns without throwing; an exception there leaves
            // the previous hash stored.
            RunOnUiThread(() => _txtProgess.Text = "Success!");

            // we keep track of the data hash so we can check to see if theres more data to download
            prefs.LastDataHash = metadata.DataHash;
            // Saving the hash after the replace means the next GetLatestMetadata call gets the
            // hash of the data actually installed.
            _log.Info("Storing Last DataHash as: {0}", prefs.LastDataHash);
            _preferences.Save(prefs);

            CloseView(CloseReason.Finished);
        }

        /// <summary>
        /// Can be called from the background task because all its work is posted to the UI thread;
        /// the Ok button closes with the DownloadFailed result.
        /// </summary>
        private void ShowUpdateFailed()
        {
            RunOnUiThread(() =>
                              {
                                  _txtProgess.Text = "Update Failed";

                                  if (_downloadFailedDialog == null)
                                  {
                                      _downloadFailedDialog = new AlertDialog.Builder(this)
                                          .SetTitle("Update Failed")
                                          .SetMessage(new AppConfig().GetSettings().OtaUpdateFailedMessage)
                                          .SetPositiveButton("Ok",
                                                             (sender, args) => CloseView(CloseReason.DownloadFailed))
                                          .Create();
                                  }

                                  _downloadFailedDialog.Show();
                              });
        }

        /// <summary>
        /// Closes the view. SetResult is used so the starting options can trigger actions based on what was downloaded.
        /// </summary>
        /// <param name="reason">The reason.</param>
        private void CloseView(CloseReason reason)
        {
            _log.Debug("Closing View (Reason: {0})", reason);
           
            // Cancelling before the UI step means the token is stopped even when that step returns
            // early; repeated calls have no further effect.
            _cancellationToken.Cancel(); 

            RunOnUiThread(() =>
                              {
                                  // CloseView can run from more than one path, such as the Cancel
                                  // button and then the background task; this guard lets only the
                                  // first set the result and finish.
                                  if (IsFinishing) return;
                                  
                                  _btnCancel.Click -= Cancel_Clicked; 

                                  switch (reason)
                                  {
                                      case CloseReason.Cancelled:
                                          SetResult(Result.Canceled);
                                          break;
                                      case CloseReason.Finished:
                                          SetResult(Result.Ok);
                                          break;
                                          case CloseReason.DownloadFailed:
                                          // FirstUser is the first app-defined result code,
                                          // letting the caller tell a failed download from a
                                          // cancel.
                                          SetResult(Result.FirstUser);
                                          break;
                                      default:
                                          _log.Error("Unexpected Close Reason! - {0}", reason);
                                          throw new ArgumentException("Unexpected close reason", "reason");
                                  }

                                  Finish();
                              });
        }

        #endregion

        #region Private Types

        private enum CloseReason
        {
            Finished,
            Cancelled,
            DownloadFailed,
        }

        #endregion
    }
}
