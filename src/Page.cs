/*
 * Holds the page index that PagePositioner multiplies by its spacer.
 */
using UnityEngine;
public class Page : MonoBehaviour
{
	public int pageNumber;
}
