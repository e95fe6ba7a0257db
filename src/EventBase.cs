/*
 * Empty base for the event components, hidden from the Add Component menu.
 */
using UnityEngine;

[AddComponentMenu("")]
public class EventBase : MonoBehaviour
{
	
}
