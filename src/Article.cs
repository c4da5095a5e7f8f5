using System;
using Localization;
using UnityEngine;

/// <summary>
/// A random newspaper article (ids 1 to 70); its texts are the keys "articleTitle{id}" and
/// "articleDescription{id}".
/// </summary>
[Serializable]
public class Article
{
    [SerializeField] private int id;

    public Article(int id)
    {
        this.id = id;
    }

    public string Title { get => LocalizationManager.Instance.GetTextByKey("articleTitle" + this.id); }

    public string Description { get => LocalizationManager.Instance.GetTextByKey("articleDescription" + this.id); }
}
