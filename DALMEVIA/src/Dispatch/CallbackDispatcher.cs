/*
 * Routes callback messages, each carried as args, to the screen or form that should handle them.
 * DispatchMessage first checks for the two special operations, "_installUpdate_" and "_doSearch_".
 * Each of these is handled and then returns. Any other message goes to one private Process method
 * chosen by the runtime type of args.View, and backup and restore messages are passed on to the
 * forms the caller supplies. An exception thrown anywhere during dispatch is logged and not
 * rethrown. The class holds no state apart from its lazily created single instance.
 */
namespace Dispatch {
    /// <summary>
    /// Routes device callback messages to the screen or form that made the request. One shared
    /// instance comes from GetInstance.
    /// </summary>
    internal class CallbackDispatcher {
        /// <summary>
        /// Set on the first GetInstance call; no shown code resets it.
        /// </summary>
        private static CallbackDispatcher mInstance;

        private CallbackDispatcher() {
        }

        public static CallbackDispatcher GetInstance() {
            if (mInstance == null) {
                mInstance = new CallbackDispatcher();
            }
            return mInstance;
        }

        /// <summary>
        /// A null Operation, or any operation other than the two special ones, falls through to the
        /// type checks. If args.View is null, no `is` test matches and the message is dropped
        /// without a log entry. For example, Operation "restore_failed" with a RestoreView reaches
        /// ProcessRestore.
        /// </summary>
        public void DispatchMessage(DALMEVIA.PCSuit.CallbackMessageEventArgs args, DALMEVIA.PCSuit.BackupForm backupForm, 
DALMEVIA.PCSuit.RestoreForm restoreForm) {
            try {
                string operation;
                if ((operation = args.Operation) != null) {
                    // "_doSearch_" calls DoSearch on args.View without checking it for null. A
                    // missing view throws here and ends up in the catch below.
                    switch (operation) {
                        case "_installUpdate_":
                            InstallUpdate();
                            // Returning here skips the view-type dispatch, so an update message is
                            // never also sent to a view.
                            return;
                        case "_doSearch_":
                            args.View.DoSearch(args.Arg);
                            return;
                    }
                }
                // The order of these checks matters if one view type derives from another: the
                // first match wins.
                if (args.View is DALMEVIA.PCSuit.View.Contacts.ContactView) {
                    ProcessContacts(args);
                } else if (args.View is DALMEVIA.PCSuit.View.Welcome.WelcomeView) {
                    ProcessWelcome(args);
                } else if (args.View is DALMEVIA.PCSuit.View.Sms.SMSListView) {
                    ProcessSms(args);
                } else if (args.View is DALMEVIA.PCSuit.View.Backup.BackupView) {
                    ProcessBackup(args, backupForm);
                } else if (args.View is DALMEVIA.PCSuit.View.BackupRestore.RestoreView) {
                    ProcessRestore(args, restoreForm);
                } else if (args.View is DALMEVIA.PCSuit.AppManagementView) {
                    ProcessAppManagement(args);
                } else if (args.View is DALMEVIA.PCSuit.View.Music.MusicView) {
                    ProcessMusic(args);
                } else if (args.View is DALMEVIA.PCSuit.View.Video.VideoView) {
                    ProcessVideo(args);
                } else if (args.View is DALMEVIA.PCSuit.View.TaskViewer.TasksStatusView) {
                    ProcessTasks(args);
                } else if (args.View is DALMEVIA.PCSuit.View.EBook.EBookView) {
                    ProcessEBook(args);
                } else if (args.View is DALMEVIA.PCSuit.View.Photo.PhotoView) {
                    ProcessPhoto(args);
                }
            } catch (System.Exception ex) {
                // The error is logged with its stack trace and not rethrown, so the caller returns
                // normally.
                CoreUtils.Common.LogEx.ERROR("[Form]", ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Has its own catch, so a failure while opening the upgrade form is logged under
        /// "[AutoUpgrade]" and never reaches DispatchMessage's handler.
        /// </summary>
        private void InstallUpdate() {
            try {
                // While IsAutoUpgradeShowed is set, a repeated update message only writes a trace
                // line instead of opening a second upgrade form.
                if (!DALMEVIA.PCSuit.AutoUpgradeForm.IsAutoUpgradeShowed) {
                    DALMEVIA.PCSuit.AutoUpgradeForm form = new DALMEVIA.PCSuit.AutoUpgradeForm();

                    {
                        // TopMost keeps the form above other windows. Show is modeless, so
                        // InstallUpdate returns without waiting for the form to close.
                        form.TopMost = true;
                        form.Show();
                    }
                } else {
                    CoreUtils.Common.LogEx.TRACE("[AutoUpgrade]", "Start Upgrade call again...");
                }
            } catch (System.Exception ex) {
                CoreUtils.Common.LogEx.ERROR("[AutoUpgrade]", ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// This handler and the similar ones below are reached only after the matching `is` test,
        /// which is false for null. That means the cast succeeds and only args.Arg is passed to the
        /// view.
        /// </summary>
        private void ProcessWelcome(DALMEVIA.PCSuit.CallbackMessageEventArgs args) {
            if (args.View != null) {
                ((DALMEVIA.PCSuit.View.Welcome.WelcomeView)args.View).ProcessResponse(args.Arg);
            }
        }

        private void ProcessVideo(DALMEVIA.PCSuit.CallbackMessageEventArgs args) {
            if (args.View != null) {
                ((DALMEVIA.PCSuit.View.Video.VideoView)args.View).ProcessResponse(args.Arg);
            }
        }

        private void ProcessEBook(DALMEVIA.PCSuit.CallbackMessageEventArgs args) {
            if (args.View != null) {
                ((DALMEVIA.PCSuit.View.EBook.EBookView)args.View).ProcessResponse(args.Arg);
            }
        }

        private void ProcessPhoto(DALMEVIA.PCSuit.CallbackMessageEventArgs args) {
            if (args.View != null) {
                ((DALMEVIA.PCSuit.View.Photo.PhotoView)args.View).ProcessResponse(args.Arg);
            }
        }

        private void ProcessTasks(DALMEVIA.PCSuit.CallbackMessageEventArgs args) {
            if (args.View != null) {
                ((DALMEVIA.PCSuit.View.TaskViewer.TasksStatusView)args.View).
ProcessResponse(args.Arg);
            }
        }

        private void ProcessContacts(DALMEVIA.PCSuit.CallbackMessageEventArgs args) {
            if (args.View != null) {
                ((DALMEVIA.PCSuit.View.Contacts.ContactView)args.View).ProcessResponse(args.Arg);
            }
        }

        private void ProcessSms(DALMEVIA.PCSuit.CallbackMessageEventArgs args) {
            if (args.View != null) {
                ((DALMEVIA.PCSuit.View.Sms.SMSListView)args.View).ProcessResponse(args.Arg);
            }
        }

        /// <summary>
        /// The view is not used here; the whole args goes to the form. A null backupForm drops the
        /// message.
        /// </summary>
        private void ProcessBackup(DALMEVIA.PCSuit.CallbackMessageEventArgs args, DALMEVIA.PCSuit.BackupForm backupForm) {
            if (backupForm != null) {
                backupForm.OnData(args);
            }
        }

        private void ProcessRestore(DALMEVIA.PCSuit.CallbackMessageEventArgs args, DALMEVIA.PCSuit.RestoreForm restoreForm) {
            if (restoreForm != null) {
                // A "restore_failed" message goes to the view's Json_OnError with args.Arg and
                // true, and the form gets nothing. This branch runs only when restoreForm is
                // non-null; otherwise every restore message is dropped.
                if (args.Operation == "restore_failed") {
                    ((DALMEVIA.PCSuit.View.BackupRestore.RestoreView)args.View).Json_OnError(args.Arg, true);
                    return;
                } else {
                    restoreForm.OnData(args);
                }
            }
        }

        /// <summary>
        /// There is no null check here because DispatchMessage reaches this handler only after the
        /// AppManagementView `is` test has matched.
        /// </summary>
        private void ProcessAppManagement(DALMEVIA.PCSuit.CallbackMessageEventArgs args) {
            ((DALMEVIA.PCSuit.AppManagementView)args.View).ProcessResponse(args.Arg);
        }

        /// <summary>
        /// Unlike the other view handlers, both music methods receive the whole args rather than
        /// only args.Arg.
        /// </summary>
        private void ProcessMusic(DALMEVIA.PCSuit.CallbackMessageEventArgs args) {
            // Which music view method runs depends only on whether ErrCode is set.
            if (args.View != null) {
                if (args.ErrCode != null) {
                    ((DALMEVIA.PCSuit.View.Music.MusicView)args.View).XHIu8A0REi(args);
                } else {
                    ((DALMEVIA.PCSuit.View.Music.MusicView)args.View).US8uNomJ1f(args);
                }
            }
        }
    }
}
