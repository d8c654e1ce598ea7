/*
 * Marks a slot object that container blocks are parented to.
 */
using UnityEngine;

public class RongQiGeZiPrefab : MonoBehaviour
{
  
}
