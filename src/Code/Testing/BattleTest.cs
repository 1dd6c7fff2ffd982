/*
 * Spawns enemy prefabs assigned in the Inspector and toggles a platforms object, through
 * parameterless public methods. Each Spawn method passes one prefab field to SpawnEnemy.
 * SpawnEnemy instantiates the prefab, places the Enemy component at a fixed point, grounds it and
 * activates it. No state is kept between spawns.
 */
using UnityEngine;


public class BattleTest : MonoBehaviour 
{
    /// <summary>
    /// A scene object that is switched on and off by SwitchPlatforms rather than instantiated.
    /// </summary>
    [SerializeField]
    private GameObject Platforms;

    [SerializeField]
    private GameObject BeholderObj;

    [SerializeField]
    private GameObject LakeHorrorObj;

    [SerializeField]
    private GameObject SkeletonWarriorObj;

    [SerializeField]
    private GameObject SkeletonWizardObj;

    [SerializeField]
    private GameObject WitchObj;

    [SerializeField]
    private GameObject WolfGardObj;

    [SerializeField]
    private GameObject RedSkellyObj;

    [SerializeField]
    private GameObject SpiritObj;

    [SerializeField]
    private GameObject FireHoundObj;

    [SerializeField]
    private GameObject TyrantObj;

    [SerializeField]
    private GameObject BloodHoundObj;

    [SerializeField]
    private GameObject EllyObj;

    [SerializeField]
    private GameObject SwampSkellyObj;

    [SerializeField]
    private GameObject PlagueSkellyObj;

    [SerializeField]
    private GameObject FlameGuardObj;

    [SerializeField]
    private GameObject WitchCasterObj;

    [SerializeField]
    private GameObject ThornBeastObj;

    [SerializeField]
    private GameObject IceBeastObj;

    [SerializeField]
    private GameObject WerebeastObj;

    [SerializeField]
    private GameObject VrollObj;

    /// <summary>
    /// Each call creates a new instance, so repeated calls stack several enemies at the same spawn
    /// point.
    /// </summary>
    public void SpawnBeholder() 
    {
        SpawnEnemy(this.BeholderObj);
    }
  
    public void SpawnLakeHorror() 
    {
        SpawnEnemy(this.LakeHorrorObj);
    }

    public void SpawnSkeletonWarrior() 
    {
        SpawnEnemy(SkeletonWarriorObj);
    }
  
    public void SpawnSkeletonWizard() 
    {
        SpawnEnemy(this.SkeletonWizardObj);
    }

    public void SpawnWitch() 
    { 
        SpawnEnemy(this.WitchObj);
    }
    
    public void SpawnRedSkelly() 
    {
        SpawnEnemy(this.RedSkellyObj);
    }
    
    public void SpawnSpirit() 
    {
        SpawnEnemy(this.SpiritObj);
    }
    
    public void SpawnFireHound() 
    {
        SpawnEnemy(this.FireHoundObj);
    }
   
    public void SpawnBloodhound() 
    {
        SpawnEnemy(this.BloodHoundObj);
    }
   
    public void SpawnTyrant() 
    {
        SpawnEnemy(this.TyrantObj);
    }
   
    public void SpawnElly() 
    {
        SpawnEnemy(this.EllyObj);
    }
   
    public void SpawnWolfGard() 
    {
        SpawnEnemy(this.WolfGardObj);
    }
   
    public void SpawnSwampSkelly() 
    {
        SpawnEnemy(this.SwampSkellyObj);
    }
   
    public void SpawnPlagueSkelly() 
    {
        SpawnEnemy(this.PlagueSkellyObj);
    }
   
    public void SpawnFlameGuard() 
    {
        SpawnEnemy(this.FlameGuardObj);
    }
   
    public void SpawnWitchCaster() 
    {
        this.SpawnEnemy(this.WitchCasterObj);
    }
   
    public void SpawnThornBeast() 
    {
        SpawnEnemy(this.ThornBeastObj);
    }
   
    public void SpawnIceBeast() 
    {
        SpawnEnemy(this.IceBeastObj);
    }
 
    public void SpawnWerebeast() 
    {
        SpawnEnemy(this.WerebeastObj);
    }
   
    /// <summary>
    /// Only sets the active state of the object; the enemies already spawned are not touched.
    /// </summary>
    public void SwitchPlatforms(bool isOn) 
    {
        this.Platforms.SetActive(isOn);
    }
  
    private void SpawnEnemy(GameObject prefabToSpawn) 
    {
        // The prefab's root object must carry an Enemy component; otherwise GetComponent returns
        // null and the next call fails.
        GameObject enemyObject = Instantiate(prefabToSpawn);
        
        Enemy enemy = enemyObject.GetComponent<Enemy>();
        
        // Every enemy starts at the same point, (3.56, 1.5, 0). FindGround runs after this, so it
        // works from that point.
        enemy.SetToPosition(new Vector3(3.56f, 1.5f, 0));

        enemy.FindGround();

        enemy.ActivationSpawn();
    }
}
