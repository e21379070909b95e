using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CarWasher.Graphics;

namespace CarWasher.Upgrades
{
    /// <summary>
    /// Base class for the bought upgrades. The sprite sheet and the list of frame rectangles come
    /// from the upgrade's entry in Upgrades.xml; each upgrade animates through m_anim itself.
    /// </summary>
    public abstract class Upgrade : Entity
    {
        #region Members

        protected UpgradeType m_upgradeType;
        /// <summary>
        /// The frame rectangles in the order they appear in the XML.
        /// </summary>
        protected List<Rectangle> m_anim;
        protected int m_animSequence;
        protected int m_frameTimeMS;
        protected int m_frameDelayMS;

        #endregion

        #region Properties

        public UpgradeType UpgradeType
        {
            get { return m_upgradeType; }
        }

        #endregion

        #region Constructor

        public Upgrade(UpgradeType upgradeType)
            : base(EntityType.Upgrade)
        {
            m_upgradeType = upgradeType;
            getXmlData();
            m_sprite = new Sprite(Globals.textureManager.LoadTexture(m_spritePath + m_spriteFile));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Drawn after the cars, for the parts of an upgrade that must appear in front of them.
        /// Most upgrades draw everything in Draw.
        /// </summary>
        public virtual void LateDraw(SpriteBatch spriteBatch)
        {
        }

        protected void getXmlData()
        {
            UpgradeSerial upgrade = Data.GetUpgradeData(m_upgradeType);
            m_spriteFile = upgrade.SpriteFile;

            m_anim = new List<Rectangle>();
            for (int i = 0; i < upgrade.SpriteFrames.Count; i++)
            {
                m_anim.Add(upgrade.SpriteFrames[i].Frame);
            }
        }

        #endregion
    }
}
