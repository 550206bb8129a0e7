/*
 * Possible outcomes of an update check, from not yet checked to failed.
 */
namespace garnolia.Net;

public enum UpdateState
{
    NotChecked,
    MissingInternetConnection,
    UpdateAvailable,
    DowngradeAvailable,
    Current,
    UpdateDenied,
    NewFile,
    CheckFailed
}
