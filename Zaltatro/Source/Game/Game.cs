/*
 * Builds the catalogue, achievement, navigator and quest managers, and only then fills their
 * caches from storage. Once everything is loaded it logs the client release string. Callers reach
 * each manager through its property, and the setters allow a manager to be replaced after startup.
 */
using Zaltatro.Source.Game.Shop;
using Zaltatro.Source.Virtual;
using Zaltatro.Source.Game.Navigator;
using Zaltatro.Source.Game.Quests;

namespace Zaltatro.Source.Game
{
    public class Game
    {
        catalogueManager _shopManager; VirtualAchievements _achManager; Navigator.Navigator _navManager;
        public catalogueManager ShopManager
        {
            get { return _shopManager; }
            set { _shopManager = value; }
        }
        public VirtualAchievements AchievementManager
        {
            get { return _achManager; }
            set { _achManager = value; }
        }
        public Navigator.Navigator NavigatorManager
        {
            get { return _navManager; }
            set { _navManager = value; }
        }
        
        /// <summary>
        /// A fixed client release identifier that the constructor prints at startup.
        /// </summary>
        internal string Release
        {
            get { return "RELEASE63-201211221134-625808585"; }
        }

        QuestManager _questsManager;
        public QuestManager QuestManager
        {
            get { return _questsManager; }
            set { _questsManager = value; }
        }

        public Game()
        {
            ShopManager = new catalogueManager();
            AchievementManager = new VirtualAchievements();
            NavigatorManager = new Navigator.Navigator();
            QuestManager = new QuestManager();
            // All four managers exist before any cache loads, so no cache step runs against a
            // manager that has not been created yet.
            AchievementManager.CacheAchievements();
            ShopManager.CachePages();
            ShopManager.CacheProducts();
            NavigatorManager.CachePublics();
            NavigatorManager.CachePrivateCategories();
            QuestManager.LoadAll();
            Logging.PrintLog("Initialized Project HabboHotel, {0}", Release);
        }
    }
}
