using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class paDes5 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Des());
    }
    IEnumerator Des()
    {
        yield return new WaitForSeconds(7f);
        Destroy(gameObject);
    }
}
