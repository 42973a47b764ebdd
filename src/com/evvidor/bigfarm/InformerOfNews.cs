/*
 * Queues news items that pass a display filter and later opens a news window for each queued item.
 * addNews drops null items. Items not flagged as test must pass canShowNews and must have the
 * social network's fixed Unix time within their start and finish dates. Test items skip both
 * checks. showAllNews hands the queue to the GUI in insertion order and then empties it.
 */
using com.evvidor;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.gui;
using com.evvidor.social;

using UnityEngine;
using EcoFarm.Core;
using EcoFarm;

namespace com.evvidor.bigfarm
{
	public class InformerOfNews
	{
        private UnityEngine.Vector<NewsVO> _newsList;
        private TimeManager _timeManager;

		public InformerOfNews()
		{
            this._newsList = new UnityEngine.Vector<NewsVO>();
            this._timeManager = Singleton<TimeManager>.Instance;
		}

        public void addNews(NewsVO news)
        {
            if (news == null)
            {
                return;
            }

            if(!news.test)
            {
                if (!canShowNews(news.id))
                {
                    return;
                }
                
                uint curTime = SocialManager.instance.socialNetwork.getSocialFixedUnixTime();
                // Both bounds are inclusive, so an item whose dateFinish equals the current time
                // is still queued.
                if(news.dateStart > curTime || news.dateFinish < curTime)
                    return;
            }

            _newsList.push(news);
        }

        public void showAllNews()
        {
            for (int i = 0; i < _newsList.length ; i++)
            {
                BigFarmGUI.instance.openNewsWindow(_newsList.args[i]);
            }
            // Truncating to zero empties the queue, so the next showAllNews call does not reopen
            // the same windows.
            _newsList.length = 0;
        }
		
		public void saveShowNews(uint newsId)
		{
			string social = SocialManager.instance.socialNetwork.code;
			string key = newsId + "_" + social;
			
		}
		
		public bool canShowNews(uint newsId)
		{
			string social = SocialManager.instance.socialNetwork.code;
			string key = newsId + "_" + social;

            return true;
        }        
    }
}
