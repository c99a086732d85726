/*
 * Serializable holder that pairs a screen number with a list of slot id strings; the list starts
 * empty and can be replaced as a whole.
 */
using System.Collections.Generic;

[System.Serializable]
public class IAS_Grouping
{
    public int ScreenID { get; set; }
    
    
    List<string> _SlotIDs = new List<string>();    
    public List<string> SlotIDs
    {
        get 
        {
            return _SlotIDs;    
        } 
        set 
        {
            _SlotIDs = value;
        }
    }
}
