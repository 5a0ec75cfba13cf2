using System;
using System.Collections.Generic;

/// <summary>
/// Address look-up for the address form field. The geocoding service is outside this machine,
/// so it is not asked: the typed text comes back as the only address found, with no place
/// details (country, coordinates...) filled in.
/// </summary>
public static class ISGoogleGeocoding
{
    /// <summary>
    /// Answers, through the event queue, the addresses found for the text, each with its full
    /// address under "value".
    /// </summary>
    public static void GetAddress(string _search, Action<List<Dictionary<string, string>>> _callback)
    {
        List<Dictionary<string, string>> addresses = new List<Dictionary<string, string>>();
        if (!ISString.IsEmpty(_search))
        {
            Dictionary<string, string> address = new Dictionary<string, string>();
            address.Add("value", _search.Trim());
            addresses.Add(address);
        }
        ISEventProcessor.QueueEvent(_callback, addresses);
    }
}
