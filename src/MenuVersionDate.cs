/*
 * Unity component whose Update and Main methods have empty bodies.
 */
using UnityEngine;
using System;

[Serializable]
public class MenuVersionDate : MonoBehaviour
{

    public virtual void Update()
    {
        
    }

    public virtual void Main()
    {
        
    }

}
