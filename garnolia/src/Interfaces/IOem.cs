/*
 * Vendor branding and web data: display text, logo, icon, address and update locations.
 */
using System.Drawing;

namespace garnolia.Interfaces;

public interface IOem
{
    string Text { get; }
    Image Logo { get; }
    Icon Icon { get; }
    string Address { get; }
    Uri HomepageUri { get; }
    string BaseUpdateUri { get; }
    string UpdateUriScript { get; }
}
