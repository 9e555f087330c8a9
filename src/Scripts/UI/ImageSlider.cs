/*
 * Horizontal page slider for the weapon shop. It creates countOfPages pages, each one viewport
 * wide, plus a row of page indicators. It fills the page blocks with weapon entries and moves
 * between pages on horizontal mouse swipes with a 0.7 s coroutine. Each page block stores the
 * anchored x the content parent moves to. activeSlide is 1-based and decides which indicator is
 * white. While one slide is running, new swipes are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageSlider : MonoBehaviour
{
    #region Inspector
    public int countOfPages;
    public GameObject pagePrefab;
    public RectTransform pagesParent;


    public GameObject pagesCharacterPrefab;
    public RectTransform pagesCharactersParent;
    public List<Image> pagesCharactersImages;
    public RectTransform viewport;

    public int activeSlide;
    #endregion Inspector

    private Vector2 firstPressPos;
    private Vector2 secondPressPos;
    private Vector2 currentSwipe;
    public List<WeaponsTypeBlock> weaponTypeBlocks = new List<WeaponsTypeBlock>();
    private Coroutine slide;
    

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }   
      
        if (Input.GetMouseButtonUp(0))
        {
            secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            currentSwipe = new Vector2(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y); 
            
            // Only horizontal movement counts. A drag to the left of more than 10% of the screen
            // width goes forward, and a drag to the right goes back. On a 1080-wide screen the
            // drag must exceed 108 pixels.
            if (currentSwipe.x / Screen.width < -0.1f)
            {
                NextSlide();
            }
            if(currentSwipe.x / Screen.width > 0.1f)
            {
                PreviousSlide();
            }               
        }
    }


    #region Generate

    public void GenerateWeapon()
    {
        // The prefab is resized before it is instanced, so every page is one viewport wide, and
        // the content is countOfPages viewports wide.
        pagePrefab.GetComponent<RectTransform>().sizeDelta = new Vector2(viewport.rect.size.x, 0f);
        pagesParent.sizeDelta = new Vector2(viewport.rect.size.x * countOfPages, 0f);

        for (int i = 0; i < countOfPages; i++)
        {
            GameObject newPage = Instantiate(pagePrefab, pagesParent);
            // weaponTypeBlocks.Count is the number of pages made so far, so this equals viewport
            // width times (countOfPages − count). With 3 pages of width 800, the positions are
            // 2400, 1600 and 800.
            float positionOnContent = viewport.rect.size.x * countOfPages * ((float)(countOfPages - weaponTypeBlocks.Count) / countOfPages);

            newPage.GetComponent<WeaponsTypeBlock>().positionOnContent = positionOnContent;
            weaponTypeBlocks.Add(newPage.GetComponent<WeaponsTypeBlock>());
        }

        
        activeSlide = 1;
        // An anchored x equal to the full content width is the first page's stored position, which
        // matches activeSlide 1.
        pagesParent.anchoredPosition = new Vector2(pagesParent.sizeDelta.x, pagesParent.position.y);
        GeneratePagesCharacters();
    }

    public void GeneratePagesCharacters()
    {
        for (int i = 0; i < countOfPages; i++)
        {
            GameObject newPageCharacter = Instantiate(pagesCharacterPrefab, pagesCharactersParent);
            pagesCharactersImages.Add(newPageCharacter.GetComponent<Image>());
        }

        ShowPagesOrderInColor();
    }
    #endregion Generate


    public void ShowPagesOrderInColor() 
    {
        for (int i = 0; i < pagesCharactersImages.Count; i++)
        {
            // activeSlide is 1-based and indicator indices are 0-based, hence the − 1.
            if (i == activeSlide - 1)
                pagesCharactersImages[i].color = Color.white;
            else
                pagesCharactersImages[i].color = Color.gray;
        }
    }

    /// <summary>
    /// Kitchen entries fill the first block and fortune entries fill the block at index 1. The
    /// ninja and lamberjack fillers are not called from here.
    /// </summary>
    public void FillBlocksWithWeapon(WeaponDataStorage.WeaponsData wd)
    {
        FillBlockWithKitchenWeapon(wd.kitcheWeaponData);
        FillBlockWithFortuneWeapon(wd.fortuneWeaponData);
    }

    public void FillBlockWithKitchenWeapon(List<WeaponDataStorage.WeaponData> kitchenWeapon)
    {

       
        // The block takes its type from the first entry. Each shop element gets the entry at the
        // same index, so the list needs at least as many entries as the block has elements.
        weaponTypeBlocks[0].SetWeaponType(kitchenWeapon[0].weaponType);
        for (int i = 0; i < weaponTypeBlocks[0].shopElements.Count; i++)
        {
            weaponTypeBlocks[0].shopElements[i].SetWeaponDataItem(kitchenWeapon[i]);
        }
    }

    public void FillBlockWithNinjaWeapon(List<WeaponDataStorage.WeaponData> ninjaWeapons)
    {


        weaponTypeBlocks[1].SetWeaponType(ninjaWeapons[0].weaponType);
        for (int i = 0; i < weaponTypeBlocks[1].shopElements.Count; i++)
        {
            weaponTypeBlocks[1].shopElements[i].SetWeaponDataItem(ninjaWeapons[i]);
        }
    }

    public void FillBlockWithLamberjackWeapon(List<WeaponDataStorage.WeaponData> lamberjack)
    {


        weaponTypeBlocks[2].SetWeaponType(lamberjack[0].weaponType);
        for (int i = 0; i < weaponTypeBlocks[2].shopElements.Count; i++)
        {
            weaponTypeBlocks[2].shopElements[i].SetWeaponDataItem(lamberjack[i]);
        }
    }

    public void FillBlockWithFortuneWeapon(List<WeaponDataStorage.WeaponData> fortuneWeapon)
    {


        // This writes to block index 1, the same block the ninja filler uses.
        weaponTypeBlocks[1].SetWeaponType(fortuneWeapon[0].weaponType);
        for (int i = 0; i < weaponTypeBlocks[1].shopElements.Count; i++)
        {
            weaponTypeBlocks[1].shopElements[i].SetWeaponDataItem(fortuneWeapon[i]);
        }
    }

    public void PreviousSlide()
    {
        // Going back is refused on the first page or while a slide is running. The previous page's
        // block is at activeSlide − 2 because blocks are 0-based.
        if (activeSlide > 1)
            if (slide == null)
            {
                Vector3 targetPos = new Vector3(weaponTypeBlocks[activeSlide - 2].positionOnContent, pagesParent.position.y, 0f);
                slide = StartCoroutine(Slide(pagesParent.anchoredPosition, targetPos, 0.7f));
                activeSlide--;
            }
    }
    public void NextSlide()
    {
        if (activeSlide < countOfPages)
            if (slide == null)
            {
            // Because activeSlide is 1-based, index activeSlide is the next page's block.
            // activeSlide changes at once, but the indicators update only when the slide ends.
            Vector3 targetPos = new Vector3(weaponTypeBlocks[activeSlide].positionOnContent, pagesParent.position.y, 0f);
            slide = StartCoroutine(Slide(pagesParent.anchoredPosition, targetPos, 0.7f));
                activeSlide++;
            }
    }

    /// <summary>
    /// Moves the content from the start position toward the target, with the fraction taken from
    /// elapsed time over the given duration, advancing by frame delta time.
    /// </summary>
    private IEnumerator Slide(Vector3 currentPos, Vector3 targetPos, float time)
    {
        float elapsedTime = 0;
        float normalizedValue = 0;

        while (elapsedTime <= time)
        {
            normalizedValue = elapsedTime / time;
            pagesParent.anchoredPosition = Vector3.Lerp(currentPos, targetPos, normalizedValue);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        // Clearing the handle lets the next swipe start a slide.
        slide = null;
        ShowPagesOrderInColor();
        
    }
}
