/*
 * Embedded resource bytes are decoded into Unity textures when this class's static fields first
 * initialize, then wrapped in sprites, and one resource is registered as a sound bank whose ID is
 * kept. Static initializers run in the order they are written, so every texture field is set
 * before the sprite fields that read its width and height.
 */
namespace Chip
{
    using System;

    using R2API;
    using R2API.AssetPlus;
    using RoR2;

    using UnityEngine;

    /// <summary>
    ///     Converts icons from byte arrays into textures and sprites, and registers the sound bank.
    /// </summary>
    internal class IconConvert
    {
        private static Texture2D LoadTexture2D(byte[] resourceBytes)
        {
            // Rejecting null here stops a missing resource before any Unity texture is created.
            if (resourceBytes == null) throw new ArgumentNullException(nameof(resourceBytes));

            // The 128x128 size and RGBAFloat format are only starting values, because LoadImage
            // can replace both with the size and format of the decoded image.
            var tex = new Texture2D(128, 128, TextureFormat.RGBAFloat, false);
            tex.LoadImage(resourceBytes);
            return tex;
        }

        private static uint LoadSoundBank(byte[] resourceBytes)
        {
            // The same null guard applies to sound bank bytes before they reach R2API.
            if (resourceBytes == null) throw new ArgumentNullException(nameof(resourceBytes));
            // SoundBanks.Add registers the raw bank bytes and returns a uint identifier, which the
            // caller keeps.
            return SoundBanks.Add(resourceBytes);
        }

        public static Texture2D Anni = LoadTexture2D(Properties.Resources.Anni);

        public static Texture2D Shot = LoadTexture2D(Properties.Resources.Shot);

        public static Texture2D Head = LoadTexture2D(Properties.Resources.Headbutt);

        public static Texture2D Rock = LoadTexture2D(Properties.Resources.Bloodhound);

        public static Texture2D Beet = LoadTexture2D(Properties.Resources.Beet);

        public static Texture2D awisp = LoadTexture2D(Properties.Resources.awisp);

        public static Texture2D chipy = LoadTexture2D(Properties.Resources.Chip);

        public static Texture2D ball = LoadTexture2D(Properties.Resources.ChipsSpikyBall);

        public static Texture2D zoom = LoadTexture2D(Properties.Resources.HeZoomin);

        /// <summary>
        /// The rectangle uses the decoded texture's own size, so a 64x64 image gives Rect(0, 0, 64,
        /// 64) and a sprite of the whole image, with the pivot (0.5, 0.5) at its centre.
        /// </summary>
        public static Sprite AnniS = Sprite.Create(
                                                   Anni, new Rect(0f, 0f, Anni.width, Anni.height), new Vector2(0.5f, 0.5f)
                                                  );

        public static Sprite ShotS = Sprite.Create(
                                                   Shot, new Rect(0f, 0f, Shot.width, Shot.height), new Vector2(0.5f, 0.5f)
                                                  );

        public static Sprite HeadS = Sprite.Create(
                                                   Head, new Rect(0f, 0f, Head.width, Head.height), new Vector2(0.5f, 0.5f)
                                                  );

        public static Sprite RockS = Sprite.Create(
                                                   Rock, new Rect(0f, 0f, Rock.width, Rock.height), new Vector2(0.5f, 0.5f)
                                                  );

        public static Sprite BeetS = Sprite.Create(
                                                   Beet, new Rect(0f, 0f, Beet.width, Beet.height), new Vector2(0.5f, 0.5f)
                                                  );

        public static Sprite awispS = Sprite.Create(
                                                    awisp, new Rect(0f, 0f, awisp.width, awisp.height),
                                                    new Vector2(0.5f, 0.5f)
                                                   );

        public static Sprite ballS = Sprite.Create(ball, new Rect(0f, 0f, ball.width, ball.height), new Vector2(0.5f, 0.5f));

        public static Sprite zoomS = Sprite.Create(
                                                   zoom, new Rect(0f, 0f, zoom.width, zoom.height), new Vector2(0.5f, 0.5f)
                                                  );

        /// <summary>
        /// Declared last, so the sound bank is registered only after all textures and sprites above
        /// have been created.
        /// </summary>
        public static uint roarID = LoadSoundBank(Properties.Resources.Godzilla);
    }
}
