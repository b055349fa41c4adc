/*
 * Declares a MonoBehaviour whose only member is an empty Start method.
 */
using UnityEngine;

public class SocialSignIn : MonoBehaviour
{

    void Start()
    {
    }


}
