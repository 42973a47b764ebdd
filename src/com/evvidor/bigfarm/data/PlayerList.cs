/*
 * Keeps the client's list of players, a lookup by user id, the single local PlayerSelf, and counts
 * of in-game and virtual players. getInstance creates the shared list on first use. Its
 * constructor subscribes to the midnight event, which re-enables daily gift and response
 * permissions for ordinary friends. sortPlayers orders the list through PlayerListComparer.
 */
using System.Collections.Generic;
using flash.events;
using UnityEngine;

namespace com.evvidor.bigfarm.data
{
    public class PlayerList
    {
        private PlayerSelf _playerSelf;
        private UnityEngine.Vector<Player> _players;
        private flash.utils.Dictionary _playersById;
        private uint _numOfPlayersInGame;
        private uint _numOfPlayersVirtual;
        private static PlayerList _instance;

        public PlayerList()
        {
            _players = new UnityEngine.Vector<Player>(new Player[0]);
            _playersById = new flash.utils.Dictionary(false);
            _numOfPlayersInGame = 0;
            _numOfPlayersVirtual = 0;
            BigFarmDispatcher.addEventListener(BigFarmEvent.ON_TIME_MIDNIGHT, handlerTimeMidnight, false, 0, false);
        }

        /// <summary>
        /// The getter does not create an instance; getInstance does.
        /// </summary>
        public static PlayerList instance
        {
            get { return _instance; }
            set { _instance = null; }
        }

        /// <summary>
        /// Removes its own listener first, so the reset runs at most once per list. PlayerSelf and
        /// PlayerVirtual entries are skipped, and every other player may again send a gift and a
        /// response. ON_REFRESH_PLAYERS_RESPONCES then tells listeners to refresh.
        /// </summary>
        private void handlerTimeMidnight(FEvent fevent)
        {
            BigFarmEvent _evt = fevent as BigFarmEvent;
            BigFarmDispatcher.removeEventListener(BigFarmEvent.ON_TIME_MIDNIGHT, handlerTimeMidnight, false, 0, false);
            foreach (Player _player in _players.args)
            {
                if (_player is PlayerSelf || _player is PlayerVirtual)
                    continue;

                _player.canSendGift = true;
                _player.canSendResponseForRequest = true;
            }
            BigFarmDispatcher.dispatchEvent(new BigFarmEvent(BigFarmEvent.ON_REFRESH_PLAYERS_RESPONCES, false, false));
        }

        /// <summary>
        /// The checks only log. A duplicate id is still appended to the list and replaces the
        /// earlier lookup entry, and a second PlayerSelf replaces the first. The counters use
        /// inGame and the player type at the moment of adding and are not updated if inGame changes
        /// later.
        /// </summary>
        public void addPlayer(Player player)
        {
            if (player.userId == null)
            {
                Debug.LogError("Can't add player with empty userId");
            }
            if (_playersById.args.ContainsKey(player.userId))
            {
                Debug.LogError("Player with same id already exists");
            }
            _players.push(new Player[] { player });
            _playersById.args[player.userId] = player;
            if (player is PlayerSelf)
            {
                if (_playerSelf != null)
                {
                    Debug.LogError("com.evvidor.bigfarm.data.PlayerSelf already initialized");
                }
                _playerSelf = player as PlayerSelf;
            }
            if (player.inGame)
            {
                _numOfPlayersInGame = (_numOfPlayersInGame + 1);
            }
            if (player is PlayerVirtual)
            {
                _numOfPlayersVirtual = (_numOfPlayersVirtual + 1);
            }
        }

        /// <summary>
        /// Returns null for an unknown id without logging.
        /// </summary>
        public Player getPlayerById(string uid)
        {
            if (_playersById.args.ContainsKey(uid))
            {
                return _playersById.args[uid] as Player;
            }
            return null;
        }

        public void sortPlayers()
        {
            _players.sort<Player>(new PlayerListComparer());
        }

        /// <summary>
        /// Builds the same key as PlayerListComparer.getPlayerSortKey.
        /// </summary>
        private string getPlayerSortKey(Player player)
        {
            string key = "";
            key = key + (player.inGame ? "A" : "B");
            key = key + (11000 - player.level).ToString();
            key = key + player.displayName;
            return key;
        }

        public UnityEngine.Vector<Player> players
        {
            get { return _players; }
        }

        public PlayerSelf playerSelf
        {
            get { return _playerSelf; }
        }

        public uint numOfPlayersInGame
        {
            get { return _numOfPlayersInGame; }
        }

        public uint numOfPlayersVirtual
        {
            get { return _numOfPlayersVirtual; }
        }

        public static PlayerList getInstance()
        {
            if (_instance == null)
            {
                _instance = new PlayerList();
            }
            return _instance;
        }
    }

    public class PlayerListComparer : IComparer<Player>
    {
        public PlayerListComparer()
        {
        }

        /// <summary>
        /// Compares the string keys with culture-sensitive CompareTo and clamps the result to -1, 0
        /// or 1.
        /// </summary>
        public int Compare(Player aPlayer, Player bPlayer)
        {
            string key_a = getPlayerSortKey(aPlayer);
            string key_b = getPlayerSortKey(bPlayer);

            int result = key_a.CompareTo(key_b);
            if (result > 0)
            {
                return 1;
            }
            if (result < 0)
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// The key is "A" for in-game players or "B" otherwise, then 11000 minus level as text,
        /// then displayName. In-game players therefore come first, and higher levels sort earlier.
        /// For example, an in-game level 12 player gets "A10988" plus the name, ahead of level 9
        /// with "A10991". Levels 1 to 1000 give five digits. Level 1001 gives "9999", which
        /// compares as text and sorts after level 1 ("10999").
        /// </summary>
        private string getPlayerSortKey(Player player)
        {
            string key = "";
            key = key + (player.inGame ? "A" : "B");
            key = key + (11000 - player.level).ToString();
            key = key + player.displayName;
            return key;
        }
    }
}
