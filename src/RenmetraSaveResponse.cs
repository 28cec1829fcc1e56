using UnityEngine;

/// <summary>
/// Plain holder for a cloud load result; data1 and data2 are the two competing save strings
/// compared in CloudResolveConflict.
/// </summary>
public class RenmetraSaveResponse
{

    public bool found;        // Did we find a record?
    public int version;           // Version number of the record
    public bool conflict;     // Is there a conflict record?

    public string data1;
    public string data2;

}
