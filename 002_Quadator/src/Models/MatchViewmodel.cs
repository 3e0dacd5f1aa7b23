/*
 * Holds a bindable list of matched users and a last-message string, and raises PropertyChanged
 * whenever either property is assigned so that bound views refresh. ReloadCollection lets callers
 * announce that MatchedUsers changed without assigning a new collection.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Quadator.Models
{
    public class MatchViewModel : INotifyPropertyChanged
    {
        ObservableCollection<MyLikes> _matchedUsers;
        string _lastmessage;


        public event PropertyChangedEventHandler PropertyChanged;
        public ObservableCollection<MyLikes> MatchedUsers
        {
            get { return _matchedUsers; }
            set
            {
                _matchedUsers = value;
                RaisePropertyChanged("MatchedUsers");
            }
        }

        public string LastMessageChange
        {
            get { return _lastmessage; }
            set
            {
                _lastmessage = value;
                RaisePropertyChanged("LastMessageChange");
            }
        }

        /// <summary>
        /// Assigns the field directly, so no PropertyChanged is raised for the initial collection.
        /// </summary>
        public MatchViewModel(ObservableCollection<MyLikes> matchedUsers)
        {
            _matchedUsers = matchedUsers;
        }

        /// <summary>
        /// The setters pass names explicitly, and a caller that omits the argument gets its own
        /// member name from CallerMemberName.
        /// </summary>
        protected void RaisePropertyChanged([CallerMemberName]string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public void ReloadCollection()
        {
            OnPropertyChanged("MatchedUsers");
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MatchedUsers"));
        }

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
