using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces;

namespace Daldaren.UI
{
    /// <summary>
    /// Вспомогательный класс, обеспечивающий хранение и предоставление ресурсов
    /// </summary>
    public static class RuntimeResourceManager
    {
        #region Public methods

        /// <summary>
        /// Инициализация
        /// </summary>
        /// <param name="viewRouter">Маршутизатор видов</param>
        public static void InitializeRuntimeResources(IViewRouter viewRouter)
        {
            // Добавление ресурсов из внешних источников
            resourceBuffer.AddRange(((IJobInformationProvider)viewRouter).GetAllRuntimeResources());
        }

        /// <summary>
        /// Запросить ресурс
        /// </summary>
        /// <param name="resourceName">Имя ресурса</param>
        /// <returns>Ресурс</returns>
        /// <remarks>Если ресурс не существует, вернется null</remarks>
        public static object GetResource(string resourceName)
        {
            RuntimeResource resource;
            if (resourceBuffer.TryGetResource(resourceName, out resource))
                return resource.Resource;
            else
                return null;
        }

        /// <summary>
        /// Запрос изображения по имени
        /// </summary>
        /// <param name="imageName">Имя изображения</param>
        /// <param name="requestedSize">Требуемый размер изображения</param>
        /// <returns>Изображение</returns>
        /// <remarks>Если изображение не существует, вернется null</remarks>
        public static Image GetImage(string imageName, Size requestedSize = new Size())
        {
            // Blank or whitespace-only names return null at once, so no lookup or archive load is
            // tried for them.
            if (string.IsNullOrWhiteSpace(imageName))
                return null;

            Image image;

            // Runtime resources registered through InitializeRuntimeResources take priority over
            // the archives.
            object res = GetResource(imageName);

            image = res as Image;
            // The archives are tried only when no resource has this name. A resource that exists
            // but is not an Image gives null here, not an archive lookup.
            if (res == null)
            {
                // An empty size (0×0, the default) loads the image at its stored size. Any other
                // size goes through the custom archive at that size.
                if (requestedSize.IsEmpty)
                {
                    image = ImageArchive.GetImage(imageName);
                }
                else
                {
                    image = ImageArchiveCustom.GetCustomImage(imageName, requestedSize);
                }
            }

            return image;
        }
        /// <summary>
        /// Works the same way as GetImage: a runtime resource named this way wins, and the archive
        /// is used only when no resource has the name. A resource of another type gives null.
        /// </summary>
        public static Icon GetIcon(string iconName)
        {
            if(string.IsNullOrWhiteSpace(iconName))
                return null;

            Icon icon;
            object res = GetResource(iconName);

            icon = res as Icon;
            if (res == null)
                icon = ImageArchive.GetIcon(iconName);

            return icon;
        }

        /// <summary>
        /// Запрос изображения по имени
        /// </summary>
        /// <param name="imageName">Имя изображения</param>
        /// <returns>Изображение, выполненное в тонах серого</returns>
        /// <remarks>Если изображение не существует, вернется null</remarks>
        public static Image GetImageGrayed(string imageName)
        {
            if (imageName == null  ||  imageName.Length == 0)
                return null;

            // Grayed copies are cached in the same buffer under this prefix. For example, "open"
            // is stored as "grayed_open", so the gray conversion runs once per name.
            const string grayed = "grayed_";

            string resName = grayed + imageName;
            Image image = GetResource(resName) as Image;
            if (image == null)
            {
                image = GetImage(imageName);
                // A missing source image gives null and nothing is cached, so later calls try the
                // lookup again.
                if (image != null)
                {
                    image = ImageArchiveCustom.MakeGrayScale(image);

                    resourceBuffer.Add(new RuntimeResource(resName, image));
                }
            }

            return image;
        }

        /// <summary>
        /// Запросить картинку
        /// </summary>
        /// <param name="imageNames">Список имен картинок, которые последовательно накладываются
        /// друг на друга. Первая картинка - самая нижняя (базовая), последняя - самая верхняя</param>
        /// <returns></returns>
        /// <remarks>Если конкретная картинка не существует, вернется null.
        /// Новая картинка, получившаяся после наложения, не сохраняется в RuntimeResourceManager</remarks>
        public static Image GetImage(params string[] imageNames)
        {
            return GetImage((IEnumerable<string>) imageNames);
        }

        /// <summary>
        /// Запросить наложение картинок
        /// </summary>
        /// <param name="imageNames">Список имен картинок, которые последовательно накладываются
        /// друг на друга. Первая картинка - самая нижняя (базовая), последняя - самая верхняя</param>
        /// <returns></returns>
        /// <remarks>Если конкретная картинка не существует, вернется null.
        /// Новая картинка, получившаяся после наложения, не сохраняется в RuntimeResourceManager</remarks>
        public static Image GetImage(IEnumerable<string> imageNames)
        {
            if (imageNames == null)
                return null;

            // The first name that resolves becomes the base image. Later names are drawn over it
            // in order, and names that are null or do not resolve are skipped.
            Image image = null;
            bool isComposite = false;
            foreach (string imageName in imageNames)
            {
                if (imageName == null)
                    continue;

                if (image == null)
                {
                    image = GetImage(imageName);
                }
                else
                {
                    Image overlay = GetImage(imageName); // Наложение картинки
                    if (overlay != null)
                    {
                        // A new bitmap is created for each overlay step, and the result is not
                        // cached. Repeated calls rebuild the composite every time.
                        Image composed = CreateOverlayImage(image, overlay);
                        if (isComposite)
                            image.Dispose();
                        image = composed;
                        isComposite = true;
                    }
                }
            }

            return image;
        }

        /// <summary>
        /// Создать картинку, получающуюся после наложения overlayImage на baseImage
        /// </summary>
        /// <param name="baseImage">Базовая картинка (накладываемая на нее картинка рисуется поверх базовой)</param>
        /// <param name="overlayImage">Накладываемая картинка</param>
        /// <returns>Новая картинка, которая не сохраняется в RuntimeResourceManager</returns>
        private static Image CreateOverlayImage(Image baseImage, Image overlayImage)
        {
            // The canvas takes the larger of the two widths and the larger of the two heights, so
            // neither image is clipped. Both images are drawn from the top-left corner, not
            // centred. For example, 16×16 under 8×24 gives a 16×24 canvas. The 32bpp ARGB format
            // keeps transparent areas transparent, so the base shows through the overlay.
            Bitmap overlay = new Bitmap(Math.Max(baseImage.Width, overlayImage.Width), Math.Max(baseImage.Height, overlayImage.Height),
                PixelFormat.Format32bppArgb);
            Graphics gr = Graphics.FromImage(overlay);
            gr.DrawImage(baseImage, 0, 0);
            gr.DrawImage(overlayImage, 0, 0);
            gr.Dispose();

            return overlay;
        }

        #endregion

        private static RuntimeResourceBuffer resourceBuffer = new RuntimeResourceBuffer();
    }
}
