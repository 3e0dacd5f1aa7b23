/*
 * Provides change-notifying view models for chat messages, plus plain holders for chat history and
 * picker values. BaseViewModel supplies Title, IsBusy and a RaisePropertyChanged helper.
 * ChatMessagesCollection derives from it, so each message's wrapper properties notify bindings
 * when set. Chathistory bundles read and unread counts with a list of these messages.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;


namespace Quadator
{
    public class BaseViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        private string title = string.Empty;

        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                RaisePropertyChanged();
            }
        }

        private bool isBusy = false;

        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// CallerMemberName fills propertyName with the calling member, so Title's setter raises
        /// "Title" without passing it. Setters raise the event even when the new value equals the
        /// old one.
        /// </summary>
        protected void RaisePropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
    public class ChatMessagesCollection : BaseViewModel
    {
        /// <summary>
        /// id and user_name are public fields behind Id and User_name; writing either field
        /// directly changes the value without raising PropertyChanged.
        /// </summary>
        public string id;
        public string user_name;
        private string user_message;
        public string OtherUserPicUrl;
        private bool isIncoming;
        public string Id
        {
            get { return id; }
            set
            {
                id = value;
                RaisePropertyChanged();
            }
        }

        public string User_name
        {
            get { return user_name; }
            set
            {
                user_name = value;
                RaisePropertyChanged();
            }
        }

        public string User_Message
        {
            get { return user_message; }
            set
            {
                user_message = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// An auto-property with its own hidden storage. Msg_status reads and writes it and adds
        /// the notification, so only writes through Msg_status notify.
        /// </summary>
        public string msg_status { get; set; }

        public string Msg_status
        {
            get { return msg_status; }
            set
            {
                msg_status = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// otheruserpicUrl wraps the public field OtherUserPicUrl, and the two names differ only by
        /// case. Writing the property notifies; writing the field does not.
        /// </summary>
        public string otheruserpicUrl
        {
            get { return OtherUserPicUrl; }
            set
            {
                OtherUserPicUrl = value;
                RaisePropertyChanged();
            }
        }

        public bool IsIncoming
        {
            get { return isIncoming; }
            set
            {
                isIncoming = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// TimeStamp raises no PropertyChanged, unlike the wrapper properties above it.
        /// </summary>
        public long TimeStamp { get; set; }
    }


    public class Chathistory
    {
        public string userid { get; set; }
        public int read_msg { get; set; }
        public int unread_msg { get; set; }
        public List<ChatMessagesCollection> messages { get; set; }
    }

    public class Sendmsg
    {
        public string id { get; set; }
    }

    public class ComboValues
    {
        public ComboValues()
        {

        }
    }
    /// <summary>
    /// A height option holding both a decimal Value and its own display text.
    /// </summary>
    public class Heights
    {
        public string Name { get; set; }
        public decimal Value { get; set; }
        public string display { get; set; }
    }

    public class Age
    {
        public string Name { get; set; }
        public int Value { get; set; }
    }

}
