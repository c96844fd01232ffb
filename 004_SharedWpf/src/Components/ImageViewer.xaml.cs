/*
 * Displays an image given as Source, switching between a WPF Image control for bitmaps and a
 * SkiaSharp surface for SVG files. UpdateImageSource runs on each Source change and decides which
 * of the two elements is visible. For SVG it only requests a repaint; OnPaintSurface then loads
 * the SVG from the application's pack resources on every paint, tints it with the Fill color and
 * fits it, centered, into the surface. Changing Fill also requests a repaint, so the tint follows
 * the brush without going through UpdateImageSource again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SkiaSharp;
using SkiaSharp.Views.Desktop;
using SkiaSharp.Views.WPF;
using Svg.Skia;

namespace Shared.Wpf.Components;

/// <summary>
/// ImageViewer.xaml の相互作用ロジック
/// </summary>
public partial class ImageViewer : UserControl
{
  public ImageViewer() { InitializeComponent(); }

  /// <summary>
  /// Accepts either a string resource path or an ImageSource; any other value, including null,
  /// leaves the current display unchanged.
  /// </summary>
  public static readonly DependencyProperty SourceProperty =
    DependencyProperty.Register(
        nameof(Source),
        typeof(object), // string or ImageSource
        typeof(ImageViewer),
        new PropertyMetadata(null, OnSourceChanged)
    );

  public object Source
  {
    get => GetValue(SourceProperty);
    set => SetValue(SourceProperty, value);
  }

  /// <summary>
  /// Defaults to white; only the Color of a SolidColorBrush is read when painting SVGs.
  /// </summary>
  public static readonly DependencyProperty FillProperty =
  DependencyProperty.Register(
    nameof(Fill),
    typeof(Brush),
    typeof(ImageViewer),
    new PropertyMetadata(new SolidColorBrush(Colors.White), OnColorChanged)
  );

  public Brush Fill
  {
    get => (Brush)GetValue(FillProperty);
    set => SetValue(FillProperty, value);
  }

  static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
  {
    if (d is ImageViewer viewer) { viewer.UpdateImageSource(); }
  }

  static void OnColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
  {
    //
    // SVG描画を更新
    //
    if (d is ImageViewer viewer) { viewer.SkElement.InvalidateVisual(); }
  }

  void UpdateImageSource()
  {
    if (Source is string strUri) {
      if (string.IsNullOrEmpty(strUri)) {
        imageControl.Visibility = Visibility.Collapsed;
        SkElement.Visibility = Visibility.Collapsed;
      } else if (strUri.EndsWith(".svg", StringComparison.OrdinalIgnoreCase)) {
        // SVGロード
        imageControl.Visibility = Visibility.Collapsed;
        SkElement.Visibility = Visibility.Visible;
        // Nothing is drawn here; OnPaintSurface reads Source again when the surface repaints.
        SkElement.InvalidateVisual(); // 再描画リクエスト
      } else {
        // 画像ロード
        SkElement.Visibility = Visibility.Collapsed;
        imageControl.Visibility = Visibility.Visible;
        imageControl.Source = new BitmapImage(new Uri($"pack://application:,,,/;component{strUri}"));
      }
    } else if (Source is ImageSource bmpSrc) {
      // Bitmapの場合
      SkElement.Visibility = Visibility.Collapsed;
      imageControl.Visibility = Visibility.Visible;
      imageControl.Source = bmpSrc;
    }
  }

  /// <summary>
  /// Source must still be a string here. With an ImageSource the surface is left untouched, and
  /// with an empty path or a null Fill it is only cleared to transparent.
  /// </summary>
  void OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
  {
    // 型チェック
    if (sender == null || sender is not SKElement) { return; }

    // リソースのURIを取得
    if (Source is not string resourceUri) { return; }

    //
    // SKSurfaceを取得
    //
    SKSurface surface = e.Surface;
    SKCanvas canvas = surface.Canvas;
    // 背景を透明にクリア
    canvas.Clear(SKColors.Transparent);

    //
    // リソースのURIがnullの場合は何もしない
    //
    if (string.IsNullOrEmpty(resourceUri)) { return; }

    //
    // 前景色がnullの場合は何もしない
    //
    if (Fill == null) { return; }

    //
    // リソースからSVGを読み込む    
    //
    var svg = new SKSvg();
    var uri = new Uri($"pack://application:,,,/;component{resourceUri}");
    try {
      using (var stream = Application.GetResourceStream(uri)?.Stream) {
        if (stream != null) {
          svg.Load(stream);
        } else {
          return;
        }
      }
    } catch (Exception) {
      // A missing or unreadable resource leaves the surface cleared and transparent.
      return;
    }

    if (svg.Picture == null) { return; }

    //
    // 前景色をSKColorに変換
    //
    var mediaColor = ((SolidColorBrush)Fill).Color;
    // The SrcIn blend keeps the SVG's alpha but replaces every color with this one, giving a
    // single-color silhouette.
    var skColor = mediaColor.ToSKColor();

    //
    // ペイントを作成
    //
    var paint = new SKPaint {
      ColorFilter = SKColorFilter.CreateBlendMode(skColor, SKBlendMode.SrcIn),
      IsAntialias = true,
    };

    //
    // SVGの描画サイズを取得
    //
    float padding = 0;
    float canvasWidth = e.Info.Width;
    float canvasHeight = e.Info.Height;
    float svgOriginalWidth = svg.Picture.CullRect.Width + padding * 2;
    float svgOriginalHeight = svg.Picture.CullRect.Height + padding * 2;
    // 面積優先の拡大率を計算
    float scaleW = canvasWidth / svgOriginalWidth;
    float scaleH = canvasHeight / svgOriginalHeight;
    // Taking the smaller ratio lets the whole picture fit. For example, a 200x100 surface and a
    // 50x50 picture give scaleW 4 and scaleH 2, so scale is 2. That gives drawWidth 100,
    // drawHeight 100, drawX 50 and drawY 0.
    float scale = Math.Min(scaleW, scaleH);

    //
    // 拡大率を使用してSVGの縦横比を維持してリサイズ
    //
    float svgAspectRatio = svg.Picture.CullRect.Height / svg.Picture.CullRect.Width;
    float drawWidth = (float)Math.Round(svg.Picture.CullRect.Width * scale, 0);
    float drawHeight = drawWidth * svgAspectRatio;

    float drawX = (canvasWidth - drawWidth) / 2;
    float drawY = (canvasHeight - drawHeight) / 2;

    //
    // 描画サイズのスケールと移動の変換行列を作成
    //
    var scaleDrawMatrix = SKMatrix.CreateScale(scale, scale);
    // Concat applies the scale first and then the translation, so drawX and drawY are offsets in
    // surface pixels.
    var translateDrawMatrix = SKMatrix.Concat(SKMatrix.CreateTranslation(drawX, drawY), scaleDrawMatrix);

    //
    // SVGの描画
    //
    canvas.DrawPicture(svg.Picture, ref translateDrawMatrix, paint);
  }
}
