using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JoinDetector : MonoBehaviour
{
   public GameObject Tow;
   public GameObject Aero;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void OnTriggerEnter(Collider Collide)
    {
       // Only colliders tagged Particle start the swap.
       if(Collide.tag =="Particle")
       {
            StartCoroutine(fade());
       }
        

    
    }
    IEnumerator fade()
    {
        ScreenFaderBase.Instance.FadeIn(1f);
        // Wait matches the one-second fade, so the swap happens while the screen is dark.
        yield return new WaitForSeconds(1f);
        Tow.SetActive(true);
        Destroy(Aero);
        ScreenFaderBase.Instance.FadeOut(1f);

    }
}
