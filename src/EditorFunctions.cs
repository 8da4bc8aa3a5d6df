/*
 * Editor tools driven by inspector flags: each checked flag runs one action on the
 * BuildingManager's building list, which collects tagged buildings, numbers them, or clears their
 * saved PlayerPrefs.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EditorFunctions : MonoBehaviour
{

    public BuildingManager BM;
    public bool AddAllBuildingToManagerB, ResetBuildingsB, SetBuildingIdsB;   
	void Awake ()
    {
        Destroy(this.gameObject);
	}
	
	void Update ()
    {
	    // Each flag is cleared before its action runs, so one tick runs that action once.
	    if(AddAllBuildingToManagerB)
        {
            AddAllBuildingToManagerB = false;
            AddAllBuildingToManager();
        } 
        
        if(ResetBuildingsB)
        {
            ResetBuildingsB = false;
            ResetBuildings();
        }

        if(SetBuildingIdsB)
        {
            SetBuildingIdsB = false;
            SetBuildingIDs();
        }
    }

    public void SetBuildingIDs()
    {
        for(int i=0;i<BM.AllBuildings.Length;i++)
        {
            // IDs start at 1, so index 0 gets ID 1.
            BM.AllBuildings[i].GetComponent<BuildingScript>().BuildingID=i+1;
        }
    }

    public void AddAllBuildingToManager()
    {
        GameObject[] g =GameObject.FindGameObjectsWithTag("Building");
        // This replaces the previous array outright.
        BM.AllBuildings=new GameObject[g.Length];
        for(int i=0;i<g.Length;i++)
        {
            BM.AllBuildings[i] = g[i]; 
        }
    }

    public void ResetBuildings()
    {
        // The loop counts from 1 to Length to match those 1-based IDs.
        for(int i=1;i<=BM.AllBuildings.Length;i++)
        {
            PlayerPrefs.DeleteKey("Building_" + i + "_OwnedBy");
            PlayerPrefs.DeleteKey("Building_" + i + "_BuildingArea");

        }
    }
}
