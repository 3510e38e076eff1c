/*
 * Holds the title, description, icon and vector brush string shown in an edit pane header. Each
 * setter raises PropertyChanged with its property's name so that bound WPF elements refresh.
 */
namespace AutoMate.Triggers.UI.WPF {

    using System;
    using System.ComponentModel;
    using System.Drawing;

    internal class TriggerBinding : INotifyPropertyChanged {

        private string _Title;
        private string _Description;
        private Icon _Icon;
        private string _VectorDrawingBrush;

        /// <summary>
        /// The field: target applies NonSerialized to the event's backing field, so its handlers
        /// are left out if the object is serialized.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Every setter raises the change, even when the new value equals the old one.
        /// </summary>
        public string Title {
            get { return _Title; }
            set {
                _Title = value;
                this.RaisePropertyChanged("Title");
            }
        }
        public string Description {
            get { return _Description; }
            set {
                _Description = value;
                this.RaisePropertyChanged("Description");
            }
        }
        public Icon Icon {
            get { return _Icon; }
            set { _Icon = value; this.RaisePropertyChanged("Icon"); }
        }
        public string VectorDrawingBrush {
            get { return _VectorDrawingBrush; }
            set { _VectorDrawingBrush = value; this.RaisePropertyChanged("VectorDrawingBrush"); }
        }
    }
}
