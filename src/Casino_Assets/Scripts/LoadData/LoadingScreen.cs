/*
 * Spins three assigned objects about their forward axis every frame at 50 degrees per second, the
 * first in the opposite direction to the other two.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
    public GameObject circle1;
    public GameObject circle2;
    public GameObject circle3;

    private void OnEnable()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        circle1.transform.Rotate(Vector3.forward * Time.deltaTime * -50f);
        circle2.transform.Rotate(Vector3.forward * Time.deltaTime * 50f);
        circle3.transform.Rotate(Vector3.forward * Time.deltaTime * 50f);
    }
}
