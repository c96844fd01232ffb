/*
 * Page navigation control whose buttons bind to caller-supplied commands for the first, last,
 * previous, next and a specific page. CurrentPage and TotalPages come from the host through
 * dependency properties. Each CurrentPage change recomputes PageNumbers from CurrentPage,
 * TotalPages and MaxPageButtons. PageNumbers is a CommunityToolkit observable property, so
 * assigning a new list raises PropertyChanged for bindings in the XAML. Changing TotalPages alone
 * does not recompute the list.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Shared.Wpf.Components;

/// <summary>
/// Pager.xaml の相互作用ロジック
/// </summary>
[ObservableObject]
public partial class Pager : UserControl
{
  public Pager()
  {
    InitializeComponent();

  }

  /// <summary>
  /// The five command properties default to null and are only stored here; the control never
  /// executes them itself.
  /// </summary>
  public static readonly DependencyProperty GoFirstCommandProperty =
      DependencyProperty.Register(nameof(GoFirstCommand), typeof(ICommand), typeof(Pager), new PropertyMetadata(null));

  public ICommand GoFirstCommand
  {
    get => (ICommand)GetValue(GoFirstCommandProperty);
    set => SetValue(GoFirstCommandProperty, value);
  }

  public static readonly DependencyProperty GoLastCommandProperty =
      DependencyProperty.Register(nameof(GoLastCommand), typeof(ICommand), typeof(Pager), new PropertyMetadata(null));

  public ICommand GoLastCommand
  {
    get => (ICommand)GetValue(GoLastCommandProperty);
    set => SetValue(GoLastCommandProperty, value);
  }

  public static readonly DependencyProperty GoPreviousCommandProperty =
      DependencyProperty.Register(nameof(GoPreviousCommand), typeof(ICommand), typeof(Pager), new PropertyMetadata(null));

  public ICommand GoPreviousCommand
  {
    get => (ICommand)GetValue(GoPreviousCommandProperty);
    set => SetValue(GoPreviousCommandProperty, value);
  }

  public static readonly DependencyProperty GoNextCommandProperty =
      DependencyProperty.Register(nameof(GoNextCommand), typeof(ICommand), typeof(Pager), new PropertyMetadata(null));

  public ICommand GoNextCommand
  {
    get => (ICommand)GetValue(GoNextCommandProperty);
    set => SetValue(GoNextCommandProperty, value);
  }

  public static readonly DependencyProperty GoPageCommandProperty =
      DependencyProperty.Register(nameof(GoPageCommand), typeof(ICommand), typeof(Pager), new PropertyMetadata(null));

  public ICommand GoPageCommand
  {
    get => (ICommand)GetValue(GoPageCommandProperty);
    set => SetValue(GoPageCommandProperty, value);
  }

  /// <summary>
  /// Defaults to 0. WPF calls the change callback only when the value actually differs, so setting
  /// the same page twice does not recompute.
  /// </summary>
  public static readonly DependencyProperty CurrentPageProperty =
      DependencyProperty.Register(nameof(CurrentPage), typeof(int), typeof(Pager), new PropertyMetadata(0, OnCurrentPageChanged));

  public int CurrentPage
  {
    get => (int)GetValue(CurrentPageProperty);
    set => SetValue(CurrentPageProperty, value);
  }

  public static readonly DependencyProperty TotalPagesProperty =
      DependencyProperty.Register(nameof(TotalPages), typeof(int), typeof(Pager), new PropertyMetadata(0));

  public int TotalPages
  {
    get => (int)GetValue(TotalPagesProperty);
    set => SetValue(TotalPagesProperty, value);
  }

  /// <summary>
  /// Routes the static dependency property callback to the Pager instance whose value changed.
  /// </summary>
  private static void OnCurrentPageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
  {
    var pager = (Pager)d;
    var newValue = (int)e.NewValue;
    var oldValue = (int)e.OldValue;

    // プロパティの値が変更された時の処理
    pager.HandleCurrentPageChanged(oldValue, newValue);
  }

  /// <summary>
  /// Receives both pages, but only CurrentPage and TotalPages, read inside UpdatePageNumbers,
  /// affect the result.
  /// </summary>
  public void HandleCurrentPageChanged(int oldPage, int newPage)
  {
    UpdatePageNumbers();
  }

  private const int MaxPageButtons = 5;

  /// <summary>
  /// The toolkit generator produces the public PageNumbers property with change notification from
  /// this field.
  /// </summary>
  [ObservableProperty]
  private List<int> pageNumbers = [];

  /// <summary>
  /// ページ番号を更新する
  /// </summary>
  private void UpdatePageNumbers()
  {
    // Assigning a new list goes through the generated setter, which raises the notification;
    // changing the existing list in place would not notify.
    PageNumbers = CalculatePageButtonRange(CurrentPage, TotalPages, MaxPageButtons);
  }

  private List<int> CalculatePageButtonRange(int currentPage, int totalPages, int maxPageButtons)
  {
    // 暫定の初期表示のため
    return [];
  }

}
