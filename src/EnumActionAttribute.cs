 /*
  * Method-only attribute that stores the System.Type passed to its constructor, with no check on
  * that type.
  */
 using UnityEngine;
 using System;

[AttributeUsage(AttributeTargets.Method)]
public class EnumActionAttribute : PropertyAttribute
{
    public System.Type enumType;
    public EnumActionAttribute(System.Type enumType)
    {
        this.enumType = enumType;
    }
 }
