-- SniperShootData: the config tables GamePlayData.InitConfigData reads (plain SQLite).
-- Enum columns hold the member names of the game's enums (Enum.cs); lists are values joined by ','.

CREATE TABLE StringTranslate (id INTEGER PRIMARY KEY, english TEXT NOT NULL, chinese TEXT NOT NULL);
INSERT INTO StringTranslate VALUES
(1, ' Coins', '金币'),
(2, ' Diamonds', '钻石'),
(3, 'Tips', '提示'),
(4, 'The video is not ready. Please try again later.', '视频还没有准备好，请稍后再试。'),
(5, 'Spin for a chance to win big prizes!', '转动转盘，赢取大奖！'),
(6, 'You won {0}{1}!', '恭喜获得{0}{1}！'),
(7, 'One free spin every day!', '每天免费转一次！'),
(8, 'Free coins are ready!', '免费金币可以领取了！'),
(9, 'Next free coins in', '距离下次免费金币'),
(10, 'Power', '威力'),
(11, 'Wind Resistance', '抗风'),
(12, 'Zoom', '放大'),
(18, ' rings', '环'),
(19, 'Level {0}', '第{0}关'),
(20, 'Bullets: {0}', '子弹：{0}'),
(21, 'Quit', '退出'),
(22, 'Quitting costs one heart. Quit this level?', '退出将消耗一颗红心，确定退出本关吗？'),
(25, 'Language', '语言'),
(26, 'Change the language?', '确定切换语言吗？'),
(27, 'Quitting loses this match. Quit?', '退出将输掉本场比赛，确定退出吗？'),
(28, 'Not enough coins. Go to the shop?', '金币不足，去商店看看吗？'),
(29, 'No hearts left. Get stamina in the shop?', '红心不足，去商店购买体力吗？'),
(30, 'Tie-break', '决胜局'),
(31, 'Round {0}', '第{0}局'),
(32, 'You Win!', '你赢了！'),
(33, 'You Lose', '你输了'),
(35, 'Not enough props. Buy more in the shop.', '道具不足，请到商店购买。'),
(36, 'Use this prop in a level. Go to the level map?', '该道具可在关卡中使用，前往关卡吗？'),
(37, 'Your hearts are full.', '红心已满。'),
(38, 'Reconnect to the network and log in?', '重新连接网络并登录吗？'),
(39, 'Distance: ', '距离：'),
(40, 'Amount', '数量'),
(42, 'Reload Speed', '换弹速度'),
(43, 'Purchased', '购买成功'),
(44, 'Not Enough', '余额不足'),
(45, 'The item is yours and equipped.', '已获得并装备该物品。'),
(46, 'Not enough coins or diamonds. Go to the shop?', '金币或钻石不足，去商店看看吗？'),
(47, 'Rank {0}', '第{0}名'),
(48, 'Miss', '脱靶'),
(49, 'Tie-break shot', '决胜射击'),
(50, 'Claim', '领取'),
(51, 'Claimed', '已领取');

CREATE TABLE LittleTips (id INTEGER PRIMARY KEY, chineseTips TEXT NOT NULL, englishTips TEXT NOT NULL);
INSERT INTO LittleTips VALUES
(1, '按住屏幕装弹，松开射击。', 'Hold to load, release to shoot.'),
(2, '注意风向，风会吹偏子弹。', 'Mind the wind: it pushes the bullet aside.'),
(3, '红心每5分钟恢复一颗。', 'A heart comes back every 5 minutes.'),
(4, '更好的武器让射击更稳。', 'Better weapons make steadier shots.');

CREATE TABLE CountryCode (countryCode TEXT PRIMARY KEY, countryName TEXT NOT NULL, phoneNumber INTEGER, timeDifference REAL, isHasCountryLeaderboard INTEGER NOT NULL);
INSERT INTO CountryCode VALUES
('US', 'United States', 1, -5, 1),
('CN', 'China', 86, 8, 1),
('GB', 'United Kingdom', 44, 0, 0),
('DE', 'Germany', 49, 1, 0),
('FR', 'France', 33, 1, 0),
('JP', 'Japan', 81, 9, 0),
('BR', 'Brazil', 55, -3, 0),
('IN', 'India', 91, 5.5, 0);

CREATE TABLE ComputerPlayer (playerName TEXT NOT NULL, country TEXT NOT NULL);
INSERT INTO ComputerPlayer VALUES
('Hawkeye', 'US'),
('Lone Wolf', 'GB'),
('Falke', 'DE'),
('Le Tireur', 'FR'),
('Kaze', 'JP'),
('Onca', 'BR');

-- costAsset: Money (in-app purchase, productId), Coin or Diamond. soldType: ShopBeSoldType.
CREATE TABLE ShopItem (itemId INTEGER PRIMARY KEY, itemName TEXT, price REAL NOT NULL, soldNum INTEGER NOT NULL, awardNum REAL NOT NULL, shopItemSpriteName TEXT NOT NULL, costAsset TEXT NOT NULL, soldType TEXT NOT NULL, productId TEXT);
INSERT INTO ShopItem VALUES
(1, 'A handful of diamonds', 0.99, 60, 0, 'Diamond1', 'Money', 'Diamond', 'diamond_60'),
(2, 'A bag of diamonds', 4.99, 330, 10, 'Diamond2', 'Money', 'Diamond', 'diamond_330'),
(3, 'A chest of diamonds', 9.99, 700, 20, 'Diamond3', 'Money', 'Diamond', 'diamond_700'),
(4, 'A handful of coins', 0.99, 10000, 0, 'Coin1', 'Money', 'Coin', 'coin_10000'),
(5, 'A bag of coins', 4.99, 60000, 10, 'Coin2', 'Money', 'Coin', 'coin_60000'),
(6, 'A chest of coins', 9.99, 130000, 20, 'Coin3', 'Money', 'Coin', 'coin_130000'),
(7, 'Stamina', 1000, 5, 0, 'Prop_Stamina', 'Coin', 'Prop_Stamina', NULL),
(8, 'Stamina pack', 20, 20, 10, 'Prop_Stamina', 'Diamond', 'Prop_Stamina', NULL),
(9, 'No wind', 2000, 5, 0, 'Prop_NoWind', 'Coin', 'Prop_NoWind', NULL),
(10, 'Zoom', 2000, 5, 0, 'Prop_Enlarge', 'Coin', 'Prop_Enlarge', NULL),
(11, 'Zoom pack', 30, 20, 10, 'Prop_Enlarge', 'Diamond', 'Prop_Enlarge', NULL);

-- Package items, one table a type. Item 1 of each is owned from the start (ArchiveData).
-- itemModelName: Gaming/W_Weapon|W_Scope/<name> and Package/PackageItem/Item/<name>;
-- spriteName: Package/PackageItem/ItemIcon/<name>. addAttribute: AddAttribute names, with the
-- matching numbers in addAttributeNum (weapons and bullets: Force, WindResistance; scopes: Enlarge).
CREATE TABLE PakkageWeapon (itemId INTEGER PRIMARY KEY, itemName TEXT, unLockLevel INTEGER, price INTEGER NOT NULL, costAssetType TEXT NOT NULL, spriteName TEXT NOT NULL, itemModelName TEXT NOT NULL, computerWeight INTEGER NOT NULL, addAttribute TEXT NOT NULL, addAttributeNum TEXT NOT NULL);
INSERT INTO PakkageWeapon VALUES
(1, 'M24', 1, 0, 'Coin', 'Weapon1', 'Weapon1', 50, 'Force,WindResistance', '10,5'),
(2, 'AWM', 1, 5000, 'Coin', 'Weapon2', 'Weapon2', 30, 'Force,WindResistance', '20,10'),
(3, 'Barrett', 1, 200, 'Diamond', 'Weapon3', 'Weapon3', 20, 'Force,WindResistance', '30,20'),
(13, 'Dragon', 1, 500, 'Diamond', 'Weapon13', 'Weapon13', 0, 'Force,WindResistance', '50,30');

CREATE TABLE PakkageScope (itemId INTEGER PRIMARY KEY, itemName TEXT, unLockLevel INTEGER, price INTEGER NOT NULL, costAssetType TEXT NOT NULL, spriteName TEXT NOT NULL, itemModelName TEXT NOT NULL, computerWeight INTEGER NOT NULL, addAttribute TEXT NOT NULL, addAttributeNum TEXT NOT NULL);
INSERT INTO PakkageScope VALUES
(1, 'Red Dot', 1, 0, 'Coin', 'Scope1', 'Scope1', 50, 'Enlarge', '10'),
(2, 'Scope 4x', 1, 3000, 'Coin', 'Scope2', 'Scope2', 30, 'Enlarge', '20'),
(3, 'Scope 8x', 1, 100, 'Diamond', 'Scope3', 'Scope3', 20, 'Enlarge', '30');

CREATE TABLE PakkageBullet (itemId INTEGER PRIMARY KEY, itemName TEXT, unLockLevel INTEGER, price INTEGER NOT NULL, costAssetType TEXT NOT NULL, spriteName TEXT NOT NULL, itemModelName TEXT NOT NULL, computerWeight INTEGER NOT NULL, addAttribute TEXT NOT NULL, addAttributeNum TEXT NOT NULL);
INSERT INTO PakkageBullet VALUES
(1, 'Standard', 1, 0, 'Coin', 'Bullet1', 'Bullet1', 50, 'Force,WindResistance', '5,5'),
(2, 'Match Grade', 1, 2000, 'Coin', 'Bullet2', 'Bullet2', 30, 'Force,WindResistance', '10,10'),
(3, 'Armor Piercing', 1, 80, 'Diamond', 'Bullet3', 'Bullet3', 20, 'Force,WindResistance', '20,15');

-- Single levels. eachStarTargetScore: bronze,silver,gold; the level ends early at targetTotalScore.
-- targetDistance: the distances shot in turn; windPower: min,max. Scene: Gaming/ScenesModel/<sceneName>,
-- target: Gaming/Target/<targetRunPrefabName>.
CREATE TABLE SingleLevel (levelIndex INTEGER PRIMARY KEY, sceneName TEXT NOT NULL, targetRunPrefabName TEXT NOT NULL, targetTotalScore INTEGER NOT NULL, eachStarTargetScore TEXT NOT NULL, targetDistance TEXT NOT NULL, totalBulletNum INTEGER NOT NULL, windPower TEXT NOT NULL);
INSERT INTO SingleLevel VALUES
(1, 'Scene1', 'stand01_circle', 50, '20,30,40', '30', 5, '0,0'),
(2, 'Scene1', 'stand01_circle', 50, '25,35,45', '50', 6, '0,0'),
(3, 'Scene1', 'stand01_circle', 50, '25,35,45', '30', 5, '0.5,1'),
(4, 'Scene2', 'stand01_figure', 50, '25,35,45', '50,70', 5, '0.5,1.5'),
(5, 'Scene2', 'stand01_figure', 60, '30,40,50', '70', 6, '1,1.5'),
(6, 'Scene2', 'stand01_figure', 60, '35,45,55', '90', 6, '1,2');

-- Classic (duel) levels, in carousel order. costNum is the stake (under 600: free entry by video);
-- windPower: the wind is drawn from [windPower - 0.6, windPower]; AIRoundNumProbability: weights of
-- the computer's rings 1, 2, 3, ... Targets must be HumanHitTarget figures.
CREATE TABLE ClassicLevel (levelIndex INTEGER PRIMARY KEY, sceneName TEXT NOT NULL, targetName TEXT NOT NULL, distance INTEGER NOT NULL, costNum INTEGER NOT NULL, computerNum INTEGER NOT NULL, windPower REAL NOT NULL, AIRoundNumProbability TEXT NOT NULL);
INSERT INTO ClassicLevel VALUES
(1, 'Scene1', 'stand01_figure', 50, 300, 30, 0.8, '0,0,0,0,2,4,8,14,16,12,2'),
(2, 'Scene1', 'stand01_figure', 70, 500, 40, 1.2, '0,0,0,1,2,4,8,12,16,14,3'),
(3, 'Scene2', 'stand01_figure', 70, 1000, 50, 1.5, '0,0,0,0,1,3,6,12,18,16,4'),
(4, 'Scene2', 'stand01_figure', 90, 2000, 60, 2.0, '0,0,0,0,1,2,5,10,18,20,5'),
(5, 'Scene2', 'stand01_figure', 90, 5000, 70, 2.5, '0,0,0,0,0,2,4,10,18,22,6');

-- Lucky wheels: 8 prizes each, in wheel order (drawType: LuckDrawType, itemType: LuckDrawRewrdType).
CREATE TABLE LuckDraw (id INTEGER PRIMARY KEY, drawType TEXT NOT NULL, itemType TEXT NOT NULL, num INTEGER NOT NULL, weight INTEGER NOT NULL);
INSERT INTO LuckDraw VALUES
(1, 'DailyLuckDraw', 'Coin', 100, 30),
(2, 'DailyLuckDraw', 'Diamond', 5, 10),
(3, 'DailyLuckDraw', 'Coin', 200, 20),
(4, 'DailyLuckDraw', 'Diamond', 10, 6),
(5, 'DailyLuckDraw', 'Coin', 500, 15),
(6, 'DailyLuckDraw', 'Diamond', 50, 4),
(7, 'DailyLuckDraw', 'Coin', 1000, 10),
(8, 'DailyLuckDraw', 'Coin', 2000, 5),
(9, 'LowerSpentLuckDraw', 'Coin', 5000, 25),
(10, 'LowerSpentLuckDraw', 'Diamond', 20, 20),
(11, 'LowerSpentLuckDraw', 'Coin', 10000, 20),
(12, 'LowerSpentLuckDraw', 'Diamond', 50, 10),
(13, 'LowerSpentLuckDraw', 'Coin', 20000, 10),
(14, 'LowerSpentLuckDraw', 'Diamond', 100, 7),
(15, 'LowerSpentLuckDraw', 'Coin', 50000, 5),
(16, 'LowerSpentLuckDraw', 'Diamond', 300, 3);
