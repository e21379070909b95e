/*
 * Runs an upgrade that may bring a pirate on screen to shoot a newly spawned ninja. While off
 * screen, Update watches ninjaManager.LastNinjaSpawn: for each new ninja that can be killed, it
 * rolls 0 to 100 against the killer or normal chance from config, and ForceSpawn turns the next
 * roll into 1. SpawnPirate picks a starting frame by which side the ninja is on. While on screen,
 * the private Animate loops the frames, the pirate shoots once at frame 6 or 19 and leaves at a
 * frame that depends on its side. Draw shows the pirate only while it is on screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using CarWasher.Sound;
using CarWasher.Ninjas;
using static CarWasher.RandomNumbers;
namespace CarWasher.Upgrades
{
	public class NinjaDefenseUpgrade : Upgrade
	{		
		// State
		bool faceRight;
		/// <summary>
		/// Gates Update and Draw; while true, no new spawns are checked.
		/// </summary>
		bool onScreen;
		/// <summary>
		/// Limits each appearance to one shot.
		/// </summary>
		bool hasShot;
		bool forceSpawn;		

		Ninja currentNinja;

		public bool ForceSpawn
		{
			set { forceSpawn = value; }
		}
		///////////////////////////////////////
		// Constructor
		///////////////////////////////////////

		public NinjaDefenseUpgrade()
			: base(UpgradeType.NinjaDefense)
		{	
			m_frameDelayMS = 250;

			m_sprite.CurrentFrame = m_anim[0];
			
			// The pirate always appears at this fixed center.
			m_sprite.Center = new Vector2(550 - 111, 241);
		}

		public override void Update(GameTime gameTime)
		{
			if (onScreen)
			{
				Animate(gameTime);

				// Frame 6 is the shot in the run from 0 and frame 19 in the run from 14; hasShot
				// stops a repeat.
				if (m_animSequence == 6 || m_animSequence == 19)
				{
					if (!hasShot)
					{
						SoundManager.PlayCue("Pirate - Old Gun Firing");
						currentNinja.KillByPirate();
						hasShot = true;
					}
				}

				// A right-facing run starts at 14 and ends when the index wraps to 0; a
				// left-facing run goes from 0 to 14.
				if (faceRight)
				{
					if (m_animSequence == 0)
					{
						onScreen = false;
					}
				}

				else 
				{
					if (m_animSequence == 14)
					{
						onScreen = false;
					}
				}
				
				return;
			}

			// Only the latest spawn is compared, so ninjas that spawn while the pirate is on
			// screen are never rolled, apart from whichever is latest when it leaves.
			if (currentNinja != Globals.ninjaManager.LastNinjaSpawn && Globals.ninjaManager.LastNinjaSpawn != null)
			{
				currentNinja = Globals.ninjaManager.LastNinjaSpawn;
				if (currentNinja.CanBeKilled)
				{
					// Next(101) returns 0 to 100, so a config chance of 25 passes on 26 of 101
					// rolls.
					int chance = Rand.Next(101);

					if (forceSpawn)
					{
						// A roll of 1 passes any configured chance of 1 or more, and the force is
						// used only when a killable ninja arrives.
						chance = 1;
						forceSpawn = false;
					}

					if (currentNinja.CanKillPlayer)
					{
						if (chance <= Config.Items.Upgrades.NingaDefense_KillerNinjaChance)
						{
							SpawnPirate(currentNinja);
						}
					}	
					
					else
					{						
						if (chance <= Config.Items.Upgrades.NinjaDefense_NormalNinjaChance)
						{
							SpawnPirate(currentNinja);
						}
					}
				}
			}
		}

		public override void Draw(SpriteBatch spriteBatch)
		{
			if (onScreen)
			{	
				base.Draw(spriteBatch);
			}
		}

		/// <summary>
		/// Hides the base Animate with a fixed 250 ms per frame and wraps to 0 after the last
		/// frame.
		/// </summary>
		private new void Animate(GameTime gameTime)
		{
			m_frameTimeMS += gameTime.ElapsedGameTime.Milliseconds;

			if (m_frameTimeMS < m_frameDelayMS || m_anim == null) return;

				m_animSequence++;

				if (m_animSequence >= m_anim.Count)
				{
					m_animSequence = 0;
				}

				m_sprite.CurrentFrame = m_anim[m_animSequence];

				m_frameTimeMS = 0;
			
		}

		private void SpawnPirate(Ninja ninja)
		{
			onScreen = true;
			hasShot = false;

			// A ninja to the right of the pirate starts the right-facing run at frame 14.
			if (ninja.Position.X > Position.X)
			{
				faceRight = true;
				m_animSequence = 14;
			}

			else
			{
				faceRight = false;
				m_animSequence = 0;
			}
			m_sprite.CurrentFrame = m_anim[m_animSequence];
			m_frameTimeMS = 0;

			SoundManager.PlayCue("Pirate - Yar!");
		}
	}
}
