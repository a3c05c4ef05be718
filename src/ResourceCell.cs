using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Common;
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// Grid cell holding at most one resource object; ChildType is -1 while empty.
/// </summary>
public class ResourceCell : MonoBehaviour
{
	/// <summary>
	/// The state of the cell true if it has been visualy modified other wise false
	/// </summary>
	public bool needsAnimation;

	/// <summary>
	/// The cell position in the grid
	/// </summary>
	public GridPoint position;

	/// <summary>
	/// The current child index of the attached resource.
	/// </summary>
	public int ChildType
	{
		get
		{
			return child != null ? child.CurrentChildIndex : -1;
		}
	}

	ObjectSequence child;

	/// <summary>
	/// Returns the child object of the cell.
	/// </summary>
	public ObjectSequence Child
	{
		get
		{
			return child;
		}
	}
	/// <summary>
	/// Attaches a resource to the cell.
	/// </summary>
	/// <param name="resource">Resource.</param>
	/// <param name="animated">If set to <c>true</c> sets the state of the resource to needs animation.</param>
	public void addResource(ObjectSequence resource, bool animated = false)
	{
		// The resource is parented to the cell so it moves with it.
		child = resource;
		resource.transform.parent = transform;
		if (animated)
			needsAnimation = true;
	}

	/// <summary>
	/// Removes the resource attached to the cell.
	/// </summary>
	/// <returns>The resource.</returns>
	public ObjectSequence removeResource()
	{
		ObjectSequence ret = child;
		child = null;
		// Clearing the cell also clears the animation flag.
		needsAnimation = false;
		return ret;
	}
}
