/*
 * Chooses group header templates for a grouped collection view: a group keyed by a boolean gets
 * the required or not-required template, and any other item, including one that is not a group,
 * gets ParentTemplate.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Shared.Client.Wpf.Views;

public class GroupHeaderTemplateSelector : DataTemplateSelector
{
    public required DataTemplate ParentTemplate { get; set; }
    public required DataTemplate IsRequiredTemplate { get; set; }

    public required DataTemplate IsNotRequiredTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        if ((item as CollectionViewGroup)?.Name is bool isRequired)
        {
            return isRequired ? IsRequiredTemplate : IsNotRequiredTemplate;
        }
        return ParentTemplate;
    }
}
