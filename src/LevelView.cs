/*
 * Shows a scrollable list of levels and, once a level is picked, a list of star entries for it,
 * switching between the two panels through levelViewMode. Show spawns one pooled LevelItem for
 * each entry of levelManager.LevelsGame, hides LevelBox and initializes PageScrollRect, and Hide
 * disposes every level and star item. Each LevelItem is given OnSelectLevelHandler, which records
 * the current level and resizes the star list to match. When the scroll rect centers an item, that
 * index picks the level shown in LevelBox.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelView : ScreenView
{
    #region Enum

    private const string POOL_LEVEL_ITEM = "LevelItem";
    private const string POOL_STAR_ITEM = "StarItem";

    #endregion
    #region UI
    public GameObject ListLevelView;
    public GameObject ListStarView;
    public EnhancedScrollRect PageScrollRect;
    public LevelBoxInfo LevelBox;
    public Transform LevelContains;
    public Transform StarContains;
    public EnhancedButton MenuButton;
    #endregion

    #region Variable

    private List<StarItem> listStar = new List<StarItem>();
    private List<LevelItem> listLevel = new List<LevelItem>();
    #endregion
    #region Property

    #endregion

    #region Property

    /// <summary>
    /// Write-only switch: LevelView shows only the level list, StarView shows only the star list,
    /// and any other value hides both.
    /// </summary>
    private LevelViewMode levelViewMode
    {
        set
        {
            switch (value)
            {
                case LevelViewMode.LevelView:
                    ListLevelView.SetActive(true);
                    ListStarView.SetActive(false);
                    break;
                case LevelViewMode.StarView:
                    ListLevelView.SetActive(false);
                    ListStarView.SetActive(true);
                    break;
                default:
                    ListLevelView.SetActive(false);
                    ListStarView.SetActive(false);
                    break;
            }
        }
    }

    #endregion

    #region Unity Methods

    public override void Init()
    {
        base.Init();

        MenuButton.ClickHandler += OnMenuButtonClickHandler;
        PageScrollRect.OnCenterHandler += OnCenterIndexHandler;
    }

    private void OnCenterIndexHandler(int index)
    {
        // The index from PageScrollRect is used directly on listLevel, so it follows the order in
        // which items were created from LevelsGame.
        LevelBox.ShowData(listLevel[index].Level);
    }

    public override void Show()
    {
        base.Show();

        LoadListLevels();
        levelViewMode = LevelViewMode.LevelView;
        LevelBox.Hide();
        PageScrollRect.Init();
    }

    public override void Hide()
    {
        base.Hide();
        ClearAll();
    }

    private void LoadListLevels()
    {
        var levelDatas = levelManager.LevelsGame;
        var count = levelDatas.Count;
        listLevel.Clear();

        for (var i = 0; i < count; i++)
        {
            listLevel.Add(CreateLevelItem(levelDatas[i]));
        }
    }
    #endregion

    #region Public Methods

    #endregion

    #region Private Methods

    private void ClearAll()
    {
        foreach (var item in listLevel)
        {
            item.Dispose();
        }
        listLevel.Clear();

        foreach (var item in listStar)
        {
            item.Dispose();
        }
        listStar.Clear();
    }

    #endregion

    #region Event Methods
    private void OnMenuButtonClickHandler(object sender, EventArgs e)
    {
        ScreenManager.Instance.LoadScreen(ScreenName.Menu);
    }

    private LevelItem CreateLevelItem(LevelData data)
    {
        var item = PoolManager.Spawn(POOL_LEVEL_ITEM).GetComponent<LevelItem>();
        // Parenting the item and then resetting its scale and position places a pooled item at the
        // container origin with unit scale, whatever state it was spawned in.
        item.transform.SetParent(LevelContains);
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = Vector3.zero;
        item.UpdateLevelItem(data, OnSelectLevelHandler);

        return item;
    }

    private StarItem CreateStarItem(StarData data)
    {
        var item = PoolManager.Spawn(POOL_STAR_ITEM).GetComponent<StarItem>();
        item.transform.SetParent(StarContains);
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = Vector3.zero;
        item.UpdateStarItem(data);

        return item;
    }

    private void OnSelectLevelHandler(LevelData levelData)
    {
        levelManager.SetCurrentLevel(levelData);
        var listStarData = levelData.ListStar;
        var starCount = listStarData.Count;

        // Existing star items are reused in place and only extra entries are spawned. For example,
        // with 5 items and 3 stars, items 0 to 2 are updated and the loop below disposes items 3
        // and 4.
        for (var i = 0; i < listStarData.Count; i++)
        {
            if (i < listStar.Count)
            {
                listStar[i].UpdateStarItem(listStarData[i]);
            }
            else
            {
                listStar.Add(CreateStarItem(listStarData[i]));
            }
        }

        // Removing at the same index on each pass shrinks the list until its count equals
        // starCount.
        while (starCount < listStar.Count)
        {
            listStar[starCount].Dispose();
            listStar.RemoveAt(starCount);
        }

        levelViewMode = LevelViewMode.StarView;
    }

    #endregion

    #region Class, enum, struct


    #endregion
}
