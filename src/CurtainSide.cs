/*
 * Hides its own curtain object and, when a logo is assigned, sets the logo Animator's LightOffOn
 * flag.
 */
using UnityEngine;

public class CurtainSide : MonoBehaviour {

    public GameObject LogoGO;

    public void InactiveGameObject()
    {
        this.gameObject.SetActive(false);

        if (LogoGO != null)
        {
            LogoGO.GetComponent<Animator>().SetBool("LightOffOn", true);
        }
    }


}
