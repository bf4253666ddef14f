/*
 * Pairs an item id with a count and derives the item's category from the id's prefix.
 */
using UnityEngine;

public struct ThingGroup
{
    public ThingType type;
	public string id;
    public long number;

    public ThingGroup(string _id, long _number)
    {
        // Zero-initializing this lets the constructor call SetData before every field has been
        // assigned.
        this = new ThingGroup();
        SetData(_id, _number);
    }

    public ThingGroup(ResourceType _resType, long _number)
    {
        this = new ThingGroup();
        SetData(_resType.ToString(), _number);
    }

    public void SetData(string _id, long _number)
    {
        id = _id;
        number = _number;
        type = GetTypeById(id);
    }

    /// <summary>
    /// Prefixes are checked in order; for example "dj5" or "0" is Props, "mk2" is Hero, and
    /// anything unmatched is Resource.
    /// </summary>
    ThingType GetTypeById(string _id)
    {
        if (_id.StartsWith("xgwp"))
        {
            return ThingType.XGSRWeapon;
        }
        else if (_id.StartsWith("dj") || _id == "0")
        {
            return ThingType.Props;
        }
        else if (_id.StartsWith("mk"))
        {
            return ThingType.Hero;
        }
        else if (_id.StartsWith("hy"))
        {
            return ThingType.Wife;
        }
        return ThingType.Resource;
    }
}
