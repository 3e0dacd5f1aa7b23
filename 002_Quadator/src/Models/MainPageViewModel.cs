/*
 * View model for one chat conversation. It seeds an observable message list from a Chathistory,
 * exposes the draft text and a send-enabled flag for binding, and publishes outgoing text through
 * PubnubHelper. Before publishing, SendCommand may first call the server's Chatinitate endpoint,
 * depending on the contact's isChatInitiated and bothInitiatedChat strings, and it updates those
 * strings on success. Live messages and history messages are added separately, and any message
 * whose Id is already in the list is skipped; SortMessages reorders the list by TimeStamp.
 */
using CrashlyticsKit;
using Quadator.Controls;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using Xamarin.Forms;

namespace Quadator.Models
{
    public class MainPageViewModel : BaseViewModel
    {
        #region Private Members

        /// <summary>
        /// Backing list for Messages. SortMessages replaces it through the setter, so bound views
        /// get a PropertyChanged for the new instance.
        /// </summary>
        private ObservableCollection<ChatMessagesCollection> messagesList;

        private string outgoingText;

        /// <summary>
        /// Backing field for MakeSendButtonEnable. Writing this field directly skips the change
        /// notification that the property raises.
        /// </summary>
        public bool makeSendButtonEnable;

        #endregion

        #region Properties

        /// <summary>
        /// Contact for this chat. AddIncomingMessage and AddHistoryMessages take the other party's
        /// name and picture from it.
        /// </summary>
        public MyLikes currentContact;
        public ObservableCollection<ChatMessagesCollection> Messages
        {
            get
            {
                return this.messagesList;
            }

            set
            {
                messagesList = value;
                RaisePropertyChanged("Messages");
            }
        }

        public string OutGoingText
        {
            get
            {
                return this.outgoingText;
            }

            set
            {
                outgoingText = value;
                RaisePropertyChanged("OutGoingText");
            }
        }

        public bool MakeSendButtonEnable
        {
            get
            {
                return this.makeSendButtonEnable;
            }

            set
            {
                makeSendButtonEnable = value;
                RaisePropertyChanged("MakeSendButtonEnable");
            }
        }
        #endregion

        #region Commands

        public ICommand SendCommand { get; set; }

        #endregion

        public MainPageViewModel(Chathistory _message, MyLikes _mycontact)
        {
            // The list must exist before the history loop below, because that loop looks up and
            // adds messages through the Messages property.
            messagesList = new ObservableCollection<ChatMessagesCollection>();
            currentContact = _mycontact;
            MakeSendButtonEnable = true;
            // Copies history entries in order and keeps only the first entry for each id: ids 5,
            // 7, 5 give two messages, 5 then 7. A null messages list leaves the chat empty.
            if (_message.messages != null)
            {
                for (int i = 0; i < _message.messages.Count; i++)
                {
                    var existmessage = Messages.FirstOrDefault(t => t.Id == _message.messages[i].id);
                    if (existmessage == null)
                    {
                        Messages.Add(new ChatMessagesCollection
                        {
                            User_Message = _message.messages[i].User_Message,
                            Id = _message.messages[i].id,
                            User_name = _message.messages[i].User_name,
                            IsIncoming = _message.messages[i].IsIncoming,
                            otheruserpicUrl = _message.messages[i].otheruserpicUrl,
                            TimeStamp = _message.messages[i].TimeStamp
                        });
                    }
                }
            }
            OutGoingText = null;
            // The command captures the constructor's _mycontact rather than reading
            // currentContact, so reassigning currentContact later does not change where messages
            // are sent.
            SendCommand = new Command(() =>
            {
                // Rejects null, empty and whitespace-only text, and also the placeholder "Say
                // something..." even with surrounding spaces; for these, nothing is sent and the
                // button stays enabled.
                if (!string.IsNullOrEmpty(OutGoingText) && OutGoingText.Trim() != "Say something..." && OutGoingText.Trim() != "")
                {
                    // Disables sending while this message is being handled, so repeated presses
                    // cannot publish the same text again while a server call is pending.
                    MakeSendButtonEnable = false;
                    // Chooses one of three cases from the contact's string flags: not yet
                    // initiated by this user (null or empty counts as not initiated), initiated
                    // while bothInitiatedChat is "false" or null, or anything else, which
                    // publishes at once. The comparisons ignore case, so "True" counts as
                    // initiated.
                    if ((!string.IsNullOrEmpty(_mycontact.isChatInitiated) ? _mycontact.isChatInitiated.ToLower() : "") != "true")
                    {
                        try
                        {
                            // When the device is offline, nothing is sent and the draft is kept;
                            // only the button is re-enabled.
                            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                            {
                                // The server call runs on a new thread, and its result is handled
                                // on the main thread because it changes bound properties and may
                                // show an alert.
                                new Thread(async () =>
                                {
                                    var response = await Helperclass.CallServer(() => App.restmanager.Chatinitate(Constants.LoginUser.id, _mycontact.id, true));
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        if (response.error == null)
                                        {
                                            _mycontact.isChatInitiated = "true";
                                            // bothInitiatedChat is only ever raised to "true" here
                                            // and never lowered. Once both sides have initiated,
                                            // later sends take the direct-publish case.
                                            if (response.data.bothInitiatedChat != null && response.data.bothInitiatedChat.ToLower() == "true")
                                            {
                                                _mycontact.bothInitiatedChat = "true";
                                            }
                                            // Publishes whatever OutGoingText holds at this
                                            // moment, after the server call, to the contact's
                                            // channel and id. The timestamp is one greater than
                                            // the contact's lastTimeStamp, so 1000 becomes 1001.
                                            PubnubHelper.PublishMessage(OutGoingText, _mycontact.channel, _mycontact.id, _mycontact.lastTimeStamp + 1);
                                            Device.BeginInvokeOnMainThread(() =>
                                            {
                                                OutGoingText = null;
                                                MakeSendButtonEnable = true;
                                            });
                                        }
                                        else
                                        {
                                            MakeSendButtonEnable = true;
                                            // For this error code the user is shown
                                            // Constants.Isprofiledelete and
                                            // Helperclass.Profiledelete runs. Any other error is
                                            // recorded to Crashlytics under this class's name.
                                            if (response.error == "TOKEN_PASSED_ID_NOT_FOUND")
                                            {
                                                Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Information", Constants.Isprofiledelete, "Ok");
                                                Helperclass.Profiledelete();
                                            }
                                            else
                                            {
                                                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(response.error, "MainPageViewModel"));
                                            }
                                        }
                                    });
                                }).Start();
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    MakeSendButtonEnable = true;
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            // If the connectivity check or starting the thread throws, the button
                            // is re-enabled and the draft is kept.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                MakeSendButtonEnable = true;
                            });
                        }
                    }
                    else if (_mycontact.isChatInitiated.ToLower() == "true" && (_mycontact.bothInitiatedChat ?? "false").ToLower() == "false")
                    {
                        try
                        {
                            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                            {
                                new Thread(async () =>
                                {
                                    var response = await Helperclass.CallServer(() => App.restmanager.Chatinitate(Constants.LoginUser.id, _mycontact.id, true));
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        if (response.error == null)
                                        {
                                            _mycontact.isChatInitiated = "true";
                                            if (response.data.bothInitiatedChat != null && response.data.bothInitiatedChat.ToLower() == "true")
                                            {
                                                _mycontact.bothInitiatedChat = "true";
                                            }
                                            PubnubHelper.PublishMessage(OutGoingText, _mycontact.channel, _mycontact.id, _mycontact.lastTimeStamp + 1);
                                            Device.BeginInvokeOnMainThread(() =>
                                            {
                                                OutGoingText = null;
                                                MakeSendButtonEnable = true;
                                            });
                                        }
                                        else
                                        {
                                            MakeSendButtonEnable = true;
                                            if (response.error == "TOKEN_PASSED_ID_NOT_FOUND")
                                            {
                                                Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Information", Constants.Isprofiledelete, "Ok");
                                                Helperclass.Profiledelete();
                                            }
                                            else
                                            {
                                                Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(response.error, "MainPageViewModel"));
                                            }
                                        }
                                    });
                                }).Start();
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    MakeSendButtonEnable = true;
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                MakeSendButtonEnable = true;
                            });
                        }
                    }
                    else
                    {
                        // Both users have initiated, so the message is published without a server
                        // call.
                        try
                        {
                            PubnubHelper.PublishMessage(OutGoingText, _mycontact.channel, _mycontact.id, _mycontact.lastTimeStamp + 1);
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                OutGoingText = null;
                                MakeSendButtonEnable = true;
                            });
                        }
                        catch (Exception ex)
                        {
                            // If publishing fails, the error is recorded and the draft text stays
                            // in place, because only the success path clears it.
                            Crashlytics.Instance.RecordException(Helperclass.GenerateExceptionData(ex, "MainPageViewModel"));
                        }
                        finally
                        {
                            // Re-enables sending at once in both outcomes. On success, the queued
                            // main-thread update sets it again when it clears the text.
                            MakeSendButtonEnable = true;
                        }
                    }
                }
            });
        }

        #region Public Methods

        /// <summary>
        /// Adds a live message if its UniqueMessageID is new, with its direction taken from the
        /// sender. A message sent by the logged-in user is outgoing and carries that user's name
        /// and picture; any other message is incoming and carries the contact's.
        /// </summary>
        public void AddIncomingMessage(PublishExtendedMessage incomingmessage)
        {
            var existmessage = Messages.FirstOrDefault(t => t.Id == incomingmessage.UniqueMessageID);
            if (existmessage == null)
            {
                // The Id check runs before dispatching, and the add itself is queued to the main
                // thread because Messages drives bound UI.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (Constants.LoginUser.id == incomingmessage.SentBy)
                    {
                        Messages.Add(new ChatMessagesCollection
                        {
                            User_Message = incomingmessage.Message,
                            Id = incomingmessage.UniqueMessageID,
                            User_name = Constants.LoginUser.firstName,
                            IsIncoming = false,
                            otheruserpicUrl = Constants.LoginUser.GetProfilePic(),
                            TimeStamp = incomingmessage.TimeToken
                        });
                    }
                    else
                    {
                        Messages.Add(new ChatMessagesCollection
                        {
                            User_Message = incomingmessage.Message,
                            Id = incomingmessage.UniqueMessageID,
                            User_name = currentContact.firstName,
                            IsIncoming = true,
                            otheruserpicUrl = currentContact.GetProfilePic(),
                            TimeStamp = incomingmessage.TimeToken
                        });
                    }
                });
            }
        }

        /// <summary>
        /// Uses the same mapping as AddIncomingMessage, but adds the message directly on the
        /// calling thread without dispatching. The message is therefore already in the list when
        /// SortMessages is called afterwards from that thread.
        /// </summary>
        public void AddHistoryMessages(PublishExtendedMessage incomingmessage)
        {
            var existmessage = Messages.FirstOrDefault(t => t.Id == incomingmessage.UniqueMessageID);
            if (existmessage == null)
            {
                if (Constants.LoginUser.id == incomingmessage.SentBy)
                {
                    var message = new ChatMessagesCollection
                    {
                        User_Message = incomingmessage.Message,
                        Id = incomingmessage.UniqueMessageID,
                        User_name = Constants.LoginUser.firstName,
                        IsIncoming = false,
                        otheruserpicUrl = Constants.LoginUser.GetProfilePic(),
                        TimeStamp = incomingmessage.TimeToken
                    };
                    if (!Messages.Contains(message))
                    {
                        Messages.Add(message);
                    }
                }
                else
                {
                    var message = new ChatMessagesCollection
                    {
                        User_Message = incomingmessage.Message,
                        Id = incomingmessage.UniqueMessageID,
                        User_name = currentContact.firstName,
                        IsIncoming = true,
                        otheruserpicUrl = currentContact.GetProfilePic(),
                        TimeStamp = incomingmessage.TimeToken
                    };
                    if (!Messages.Contains(message))
                    {
                        Messages.Add(message);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the list in ascending TimeStamp order and assigns it through Messages, so bound
        /// views receive a new collection rather than in-place moves. OrderBy is stable, so equal
        /// timestamps keep their insertion order; timestamps 30, 10, 20 become 10, 20, 30.
        /// </summary>
        public void SortMessages()
        {
            Messages = new ObservableCollection<ChatMessagesCollection>(messagesList.OrderBy(x => x.TimeStamp).ToList());

        }
        #endregion
    }
}
