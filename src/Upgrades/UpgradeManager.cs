/*
 * Keeps the list of active upgrades. It creates them by type and forwards Update, Draw and
 * LateDraw to each in the order they were added. It also answers queries by type or class.
 * AddUpgrade and UpgradeCost both map the same ten types and throw for any other, and Clear marks
 * every upgrade not alive before emptying the list.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace CarWasher.Upgrades
{
	/// <summary>
	/// Handles the upgrades.
	/// </summary>
	public class UpgradeManager
	{
		///////////////////////////////////////
		// Vars
		///////////////////////////////////////
		private List<Upgrade> m_upgrades;
		
		///////////////////////////////////////
		// Constructor
		///////////////////////////////////////
		
		/// <summary>
		/// Creates a new instance of the UpgradeManager class.
		/// </summary>
		public UpgradeManager()
		{
			m_upgrades = new List<Upgrade>();
		}
		
		///////////////////////////////////////
		// Public functions
		///////////////////////////////////////
		
		/// <summary>
		/// Updates all upgrades
		/// </summary>
		/// <param name="gameTime">GameTime</param>
		public void Update( GameTime gameTime )
		{
			// Upgrades are updated in the order they were added.
			for ( int i = 0; i < m_upgrades.Count; i++ )
			{
				m_upgrades[i].Update( gameTime );
			}
		}

		/// <summary>
		/// Draws all upgrades
		/// </summary>
		/// <param name="spriteBatch">SpriteBatch</param>
		public void Draw( SpriteBatch spriteBatch )
		{
			for ( int i = 0; i < m_upgrades.Count; i++ )
			{
				m_upgrades[i].Draw( spriteBatch );
			}
		}
		
		/// <summary>
		/// A second draw pass over the same upgrades; the caller decides when it runs relative to
		/// Draw.
		/// </summary>
		public void LateDraw( SpriteBatch spriteBatch )
		{
			for( int i = 0; i < m_upgrades.Count; i++ )
			{
				m_upgrades[i].LateDraw( spriteBatch );
			}
		}

		/// <summary>
		/// Adds upgrades to the list
		/// </summary>
		/// <param name="ut">Upgrade Type to add.</param>
		public void AddUpgrade( UpgradeType ut )
		{
			// Duplicates are allowed: adding Sign twice creates two SignUpgrade instances. Any
			// type without a case throws.
			switch ( ut )
			{
				case UpgradeType.Sign : m_upgrades.Add( new SignUpgrade() ); break;

				case UpgradeType.GiantSign : m_upgrades.Add( new GiantSignUpgrade() ); break;

				case UpgradeType.Cheerleaders : m_upgrades.Add( new CheerleadersUpgrade() ); break;

				case UpgradeType.BikiniCheerleaders : m_upgrades.Add( new BikiniCheerleadersUpgrade() ); break;

				case UpgradeType.Sprinkler : m_upgrades.Add( new SprinklerUpgrade() ); break;

				case UpgradeType.VendingMachine : m_upgrades.Add( new VendingMachineUpgrade() ); break;

				case UpgradeType.AutoSprayer : m_upgrades.Add( new AutoSprayerUpgrade() ); break;

				case UpgradeType.Bleachers : m_upgrades.Add( new BleachersUpgrade() ); break;

				case UpgradeType.BikiniCarwashers : m_upgrades.Add( new BikiniCarwashersUpgrade() ); break;
				
				case UpgradeType.NinjaDefense : m_upgrades.Add( new NinjaDefenseUpgrade() ); break;

				default : throw new System.Exception( "upgrade not implemented yet" );
			}
		}

		public int UpgradeCost( UpgradeType ut )
		{
			int cost = 50000;

			switch ( ut )
			{
				// Sign takes its cost from SignUpgrade; every other type reads it from config.
				case UpgradeType.Sign: cost = SignUpgrade.Cost; break;

				case UpgradeType.GiantSign: cost = Config.Items.Upgrades.GiantSign_Cost; break;

				case UpgradeType.Cheerleaders: cost = Config.Items.Upgrades.Cheerleaders_Cost; break;

				case UpgradeType.BikiniCheerleaders: cost = Config.Items.Upgrades.BikiniCheerleaders_Cost; break;

				case UpgradeType.BikiniCarwashers: cost = Config.Items.Upgrades.BikiniCarwashers_Cost; break;

				case UpgradeType.Sprinkler: cost = Config.Items.Upgrades.Sprinkler_Cost; break;

				case UpgradeType.VendingMachine: cost = Config.Items.Upgrades.VendingMachine_Cost; break;

				case UpgradeType.AutoSprayer: cost = Config.Items.Upgrades.AutoSprayer_Cost; break;

				case UpgradeType.Bleachers: cost = Config.Items.Upgrades.Bleachers_Cost; break;
				
				case UpgradeType.NinjaDefense: cost = Config.Items.Upgrades.NinjaDefense_Cost; break;

				default: throw new System.Exception( "upgrade not implemented yet" );
			}

			return cost;
		}


		/// <summary>
		/// Removes all upgrades
		/// </summary>
		public void Clear()
		{
			// Each upgrade is marked not alive before removal, so anything still holding one sees
			// it as dead.
			for ( int i = 0; i < m_upgrades.Count; i++ )
			{
				m_upgrades[i].IsAlive = false;
			}

			m_upgrades.Clear();
		}

		/// <summary>
		/// Checks if a certain upgrade is currently active.
		/// </summary>
		/// <param name="ut">Upgrade type.</param>
		/// <returns>True if the player has the upgrade.</returns>
		public bool HasUpgrade( UpgradeType ut )
		{
			// Linear search that returns true on the first match.
			for ( int i = 0; i < m_upgrades.Count; i++ )
			{
				if ( m_upgrades[i].UpgradeType == ut ) return true;
			}

			return false;
		}

		
		/// <summary>
		/// Gets the upgrade types in the list.
		/// </summary>
		/// <returns>List of UpgradeTypwes</returns>
		public List<UpgradeType> GetUpgradeTypes()
		{
			// A new list with one entry per instance, duplicates included, in order added;
			// changing it does not affect the manager.
			List<UpgradeType> types = new List<UpgradeType>();

			for ( int i = 0; i < m_upgrades.Count; i++ )
			{
				types.Add( m_upgrades[i].UpgradeType );
			}

			return types;
		}
		
		/// <summary>
		/// Returns the first upgrade whose runtime type is T or derives from it, or null when none
		/// matches.
		/// </summary>
		public T GetUpgrade<T>() where T : Upgrade
		{
			foreach ( Upgrade u in m_upgrades )
			{
				if ( u is T ) return u as T;
			}
			
			return default(T);
		}
		
	}
}
