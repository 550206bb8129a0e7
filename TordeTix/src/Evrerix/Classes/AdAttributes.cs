/*
 * Holds XML attribute names as string constants; AdUtils reads the address attribute through
 * Adress.
 */
namespace Evrerix.Classes
{
  public class AdAttributes
  {
    public const string Id = "id";
    public const string Adress = "adress";
    public const string Lang = "lang";
    public const string ModbusSettingsId = "modbussettingsid";
    public const string Ad232SettingsId = "ad232settingsid";
  }
}
