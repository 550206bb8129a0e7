/*
 * Lists the application states, numbered implicitly from Start as 0 up to EndLogging as 12.
 */
namespace Evrerix
{
    public enum JalteZaStates
    {
        Start,
        FileLoad,
        FileError,
        Connected,
        Disconnected,
        StartEdit,
        EndEdit,
        BeginTransmit,
        EndTransmit,
        OptionsChanged,
        FilesUpdated,
        StartLogging,
        EndLogging
    };
}
