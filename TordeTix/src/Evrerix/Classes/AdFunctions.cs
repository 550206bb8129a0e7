/*
 * Holds the function keywords io and control as string constants.
 */
namespace Evrerix.Classes
{
  public class AdFunctions
  {
    public const string IO = "io";
    public const string Control = "control";
  }
}
