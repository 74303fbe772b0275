using UnityEngine;

/// <summary>
/// A lot of a district, named by its Neighborhood ("&lt;district&gt;_&lt;n&gt;"). Its building type is
/// kept in the user's save under that id; every change is reported through onChange.
/// </summary>
public class BuildingLot : MonoBehaviour
{
    public delegate void ChangeHandler(BuildingLot lot);

    public event ChangeHandler onChange;

    public string id;

    public BuildingType buildingType = BuildingType.HIDDEN;

    /// <summary>
    /// Sent when the district unlocks: takes the type the save holds (HIDDEN when it holds none).
    /// An empty lot stays empty: the save read at a scene load may predate it.
    /// </summary>
    void Init()
    {
        Change(buildingType == BuildingType.None ? BuildingType.None : User.instance.GetBuildingType(id));
    }

    /// <summary>
    /// Sent for the tutorial's lot: it becomes an empty lot (None) to build on, in the save too.
    /// </summary>
    void CreateEmptyLot()
    {
        User.instance.SetBuildingType(id, BuildingType.None);
        Change(BuildingType.None);
    }

    private void Change(BuildingType type)
    {
        buildingType = type;
        if (onChange != null)
        {
            onChange(this);
        }
    }
}
