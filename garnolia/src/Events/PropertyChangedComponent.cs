/*
 * Base class for observable objects: OnPropertyChanged takes the caller's member name, so setters
 * call it without arguments, and it raises only when subscribers exist.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace garnolia.Events;

public class PropertyChangedComponent : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;

    protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
    {
        if (PropertyChanged != null)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
