/*
 * Declares Info, Warning and Error events carrying MessageEventArgs, whose settable Response flag
 * a handler can fill in for the raiser.
 */
using garnolia.Events;

namespace garnolia.Interfaces;

// Interface zur Zentralen Kommunikation aus logischen
// Klassen zur Gui (oder Gui-Form).
// Es ist lediglich ein Empfaenger für Daten vorgesehen.
// Die Implemntierung muss in der Gui erfolgen. (dgv Access durch Text, Information Message Box access)

public interface IMessage
{
    public event EventHandler<MessageEventArgs> Info;
    public event EventHandler<MessageEventArgs> Warning;
    public event EventHandler<MessageEventArgs> Error;
}
