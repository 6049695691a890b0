/*
 * An empty subclass of SelbenexMonobehaviour, adding no members of its own.
 */
using UnityEngine;

namespace Selbenex
{
	public class SelbenexViewBase : SelbenexMonobehaviour
	{
				
	}

}
