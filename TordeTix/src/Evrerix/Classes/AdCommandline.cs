/*
 * Holds command-line keyword strings as constants for the user-level and file options.
 */
namespace Evrerix.Classes
{
  public class AdCommandline
  {
    public const string UserOem = "oem";
    public const string UserFachmann = "fm";
    public const string User0815 = "0815";
    public const string User = "user";
    public const string File = "file";
  }
}
