// Stand-ins for the rate-me prompt and the more-games page of an outside package: no store is
// linked here, so each prints what it would show.
using UnityEngine;

namespace ZenmerexGames.Rateme
{
	public class RatemeHandler
	{
		public static readonly RatemeHandler Instance = new RatemeHandler();

		public void SecureShowNow() => Debug.Log("RatemeHandler: rate prompt shown");
	}
}

namespace ZenmerexGames.Common
{
	public class MoreGamesManager
	{
		public static readonly MoreGamesManager Instance = new MoreGamesManager();

		public void Show() => Debug.Log("MoreGamesManager: more games shown");
	}
}
