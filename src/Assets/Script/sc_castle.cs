/*
 * Builds a castle from a type table. It picks a ClassCastleType, applies its body material and
 * optional roof, then places towers. When a FightInfo object exists, its sc_fight_info supplies
 * the castle type and the tower choice for each slot; otherwise the serialized type_castle and
 * tower fields are used. Each tower receives the castle materials and script_fight.tactic_team
 * through SetTower.
 */
using UnityEngine;

[System.Serializable]
public class ClassCastleType
{
    /// <summary>
    /// Indices into mat_body, mat_roof and the roof/roof_mesh arrays; roof 0 means no roof object
    /// is enabled.
    /// </summary>
    public int tex_body;
    public int tex_roof;
    public int roof;  
    public string name;  
}

public class sc_castle : MonoBehaviour 
{   
	[SerializeField] private int type_castle;		   
    [SerializeField] private int tower;
	[SerializeField] private Transform[] towers;
	[SerializeField] private Transform[] tower_point;	      

    [SerializeField] private MeshRenderer castle_mesh;      
    [SerializeField] private MeshRenderer[] roof_mesh;         
     
    [SerializeField] private Transform[] roof;
	
	[SerializeField] private ClassCastleType[] type;
	[SerializeField] private Material[] mat_body; 
    [SerializeField] private Material[] mat_roof;

    [SerializeField] private sc_fight script_fight;
    private sc_fight_info script_fi;

    void Start()
    {	              
        if(GameObject.Find("FightInfo"))
        {           
            script_fi = GameObject.Find("FightInfo").GetComponent<sc_fight_info>();
        }

        CreateCastle(); 
        CreateTowers();
    }      
    
    void Update () 
    { 
       
    } 

    private void CreateCastle() 
    {   
        if(script_fi)
        {
            type_castle = script_fi.type_castle;
        }

        // type_castle must be final by this point, which is why the FightInfo override comes
        // first.
        castle_mesh.renderer.material = mat_body[type[type_castle].tex_body];

        if(type[type_castle].roof != 0)
        {
            roof[type[type_castle].roof].gameObject.SetActive(true);
            roof_mesh[type[type_castle].roof].renderer.material = mat_roof[type[type_castle].tex_roof];
        }
    }     

    private void CreateTowers()
    {
        if(script_fi)
        {
            //--(для осады)-------------------
            for (int i = 0; i < script_fi.tower.Length; i++) 
            {
                // Slot i uses tower_point[i]. A value of 0 leaves that point empty, and any other
                // value picks the prefab, so {0,2} fills only the second point with towers[2].
                if(script_fi.tower[i] != 0)
                {
                    Transform trans = Instantiate(towers[script_fi.tower[i]],tower_point[i].position,tower_point[i].rotation) as Transform;                         
                    trans.GetComponent<sc_tower>().SetTower(type[type_castle].roof,mat_body[type[type_castle].tex_body],mat_roof[type[type_castle].tex_roof],script_fight.tactic_team);
                }
            }
        }
        else  if(tower > 0)
        {
            //--(без осады)------------------- 
            for (int i = 0; i < tower_point.Length; i++) 
            {                
                // Without siege data, every tower point gets the same prefab and roof style 1.
                Transform trans = Instantiate(towers[tower],tower_point[i].position,tower_point[i].rotation) as Transform;                         
                trans.GetComponent<sc_tower>().SetTower(1,mat_body[type[type_castle].tex_body],mat_roof[type[type_castle].tex_roof],script_fight.tactic_team);
            }
        }
    }
}
