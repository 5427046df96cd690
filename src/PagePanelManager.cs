/*
 * Shows one page set at a time from the child PagePositioner objects and keeps pagination marks in
 * step with the PageDragger. Start hides every set and shows the first. ChangePages hides and
 * recentres the old set, hands the new one to the dragger at page 0, and rebuilds the marks.
 * Update moves the highlight mark whenever the dragger's page number changes.
 */
using System.Collections.Generic;
using UnityEngine;
public class PagePanelManager : MonoBehaviour
{
	public PagePositioner currentPages;
	private PagePositioner[] pagePositioners;
	public GameObject paginationMark;
	public GameObject paginationMarkOn;
	/// <summary>
	/// Starting at -1 makes Update place the highlight on the first frame, since the dragger's page
	/// number differs.
	/// </summary>
	public int currentPageNumber = -1;
	public PageDragger pageDragger;
	public List<GameObject> paginationMarks = new List<GameObject>();
	public Transform inactivePages;
	private void Start()
	{
		pagePositioners = GetComponentsInChildren<PagePositioner>();
		foreach (PagePositioner pagePositioner in pagePositioners)
		{
			pagePositioner.gameObject.SetActive(false);
		}
		ChangePages(pagePositioners[0]);
	}
	public void ChangePages(PagePositioner pagePositioner)
	{
		if (currentPages)
		{
			iTween.Stop(currentPages.gameObject);
			currentPages.transform.localPosition = new Vector3(0f, 0f, 0f);
			currentPages.gameObject.SetActive(false);
		}
		currentPages = pagePositioner;
		currentPages.transform.localPosition = new Vector3(0f, 0f, 0f);
		currentPages.gameObject.SetActive(true);
		pageDragger.pages = pagePositioner.gameObject;
		pageDragger.currentPageNumber = 0;
		SetupPagination();
	}
	private void SetupPagination()
	{
		foreach (GameObject mark in paginationMarks)
		{
			Object.Destroy(mark);
		}
		paginationMarks.Clear();
		for (int i = 0; i < currentPages.spritePages.Length; i++)
		{
			// Page 0 uses the template paginationMark itself, so clones start at index 1; with 3
			// pages, two clones sit 42 and 84 units to its right.
			if (i > 0)
			{
				GameObject newMark = (GameObject)Object.Instantiate(paginationMark);
				newMark.transform.parent = paginationMark.transform.parent;
				newMark.transform.localPosition = paginationMark.transform.localPosition + new Vector3(42f * i, 0f, 0f);
				paginationMarks.Add(newMark);
			}
		}
	}
	private void Update()
	{
		if (currentPageNumber != pageDragger.currentPageNumber)
		{
			currentPageNumber = pageDragger.currentPageNumber;
			paginationMarkOn.transform.localPosition = paginationMark.transform.localPosition + new Vector3(42f * currentPageNumber, 0f, 0f);
		}
	}
}
