using UnityEngine;

public class BuffType : MonoBehaviour
{
    // Put the new buff there
    enum Buff{
        Strong,
        Bullet
    }
    /// <summary>
    /// Read by PlayerBuffController as a PlayerBuff value: 0 is Strong, 1 is Bullet; other values
    /// match no case.
    /// </summary>
    public int selfType;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void updateBuffType(int type){
        selfType = type;
    }

    public int getBuffType(){
        return selfType;
    }
}
