-- Zaltatro server schema for MariaDB/MySQL: every table the server reads or writes, plus the one room model it needs to run.

DROP TABLE IF EXISTS users;
CREATE TABLE users (
  id INT UNSIGNED NOT NULL AUTO_INCREMENT,
  username VARCHAR(50) NOT NULL DEFAULT '',
  password VARCHAR(255) NOT NULL DEFAULT '',
  mail VARCHAR(255) NOT NULL DEFAULT '',
  auth_ticket VARCHAR(255) NOT NULL DEFAULT '',
  `rank` INT UNSIGNED NOT NULL DEFAULT 1,
  credits INT NOT NULL DEFAULT 0,
  activity_points INT NOT NULL DEFAULT 0,
  crystals INT NOT NULL DEFAULT 0,
  respect INT NOT NULL DEFAULT 0,
  daily_respect_points INT NOT NULL DEFAULT 3,
  daily_scratch_points INT NOT NULL DEFAULT 3,
  respect_given INT NOT NULL DEFAULT 0,
  look VARCHAR(255) NOT NULL DEFAULT 'hd-180-1.ch-210-66.lg-270-82.sh-290-91.hr-100-61',
  gender ENUM('M','F') NOT NULL DEFAULT 'M',
  motto VARCHAR(100) NOT NULL DEFAULT '',
  account_created VARCHAR(50) NOT NULL DEFAULT '',
  home_room INT UNSIGNED NOT NULL DEFAULT 0,
  PRIMARY KEY (id),
  KEY username (username),
  KEY auth_ticket (auth_ticket)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS user_info;
CREATE TABLE user_info (
  user_id INT UNSIGNED NOT NULL,
  reg_timestamp DOUBLE NOT NULL DEFAULT 0,
  login_timestamp DOUBLE NOT NULL DEFAULT 0,
  cfhs INT NOT NULL DEFAULT 0,
  cfhs_abusive INT NOT NULL DEFAULT 0,
  cautions INT NOT NULL DEFAULT 0,
  bans INT NOT NULL DEFAULT 0,
  PRIMARY KEY (user_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS user_badges;
CREATE TABLE user_badges (
  id INT UNSIGNED NOT NULL AUTO_INCREMENT,
  user_id INT UNSIGNED NOT NULL DEFAULT 0,
  badge_id VARCHAR(50) NOT NULL DEFAULT '',
  badge_slot INT NOT NULL DEFAULT 0,
  PRIMARY KEY (id),
  KEY user_id (user_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- tag must stay the third column: GetUserTags reads it by index 2.
DROP TABLE IF EXISTS user_tags;
CREATE TABLE user_tags (
  id INT UNSIGNED NOT NULL AUTO_INCREMENT,
  user_id INT UNSIGNED NOT NULL DEFAULT 0,
  tag VARCHAR(50) NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  KEY user_id (user_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS user_wardrobe;
CREATE TABLE user_wardrobe (
  user_id INT UNSIGNED NOT NULL DEFAULT 0,
  slot_id INT NOT NULL DEFAULT 0,
  look VARCHAR(255) NOT NULL DEFAULT '',
  gender ENUM('M','F') NOT NULL DEFAULT 'M',
  KEY user_id (user_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS user_pets;
CREATE TABLE user_pets (
  id INT UNSIGNED NOT NULL AUTO_INCREMENT,
  user_id INT UNSIGNED NOT NULL DEFAULT 0,
  room_id INT UNSIGNED NOT NULL DEFAULT 0,
  name VARCHAR(50) NOT NULL DEFAULT '',
  race VARCHAR(10) NOT NULL DEFAULT '0',
  color VARCHAR(50) NOT NULL DEFAULT '',
  `type` INT UNSIGNED NOT NULL DEFAULT 0,
  PRIMARY KEY (id),
  KEY user_id (user_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS messenger_friendships;
CREATE TABLE messenger_friendships (
  sender INT UNSIGNED NOT NULL DEFAULT 0,
  receiver INT UNSIGNED NOT NULL DEFAULT 0,
  KEY sender (sender),
  KEY receiver (receiver)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS messenger_requests;
CREATE TABLE messenger_requests (
  sender INT UNSIGNED NOT NULL DEFAULT 0,
  receiver INT UNSIGNED NOT NULL DEFAULT 0,
  KEY sender (sender),
  KEY receiver (receiver)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS rooms;
CREATE TABLE rooms (
  id INT UNSIGNED NOT NULL AUTO_INCREMENT,
  roomtype ENUM('private','public') NOT NULL DEFAULT 'private',
  caption VARCHAR(100) NOT NULL DEFAULT '',
  description VARCHAR(255) NOT NULL DEFAULT '',
  owner VARCHAR(50) NOT NULL DEFAULT '',
  password VARCHAR(50) NOT NULL DEFAULT '',
  state ENUM('open','locked','password') NOT NULL DEFAULT 'open',
  category INT NOT NULL DEFAULT 0,
  users_now INT NOT NULL DEFAULT 0,
  users_max INT NOT NULL DEFAULT 25,
  model_name VARCHAR(50) NOT NULL DEFAULT 'model_a',
  score INT NOT NULL DEFAULT 0,
  tags VARCHAR(255) NOT NULL DEFAULT '',
  wallpaper VARCHAR(50) NOT NULL DEFAULT '0.0',
  floor VARCHAR(50) NOT NULL DEFAULT '0.0',
  landscape VARCHAR(50) NOT NULL DEFAULT '0.0',
  allow_pets ENUM('0','1') NOT NULL DEFAULT '1',
  allow_pets_eat INT NOT NULL DEFAULT 0,
  allow_walkthrough INT NOT NULL DEFAULT 0,
  allow_hidewall INT NOT NULL DEFAULT 0,
  floorthickness INT NOT NULL DEFAULT 0,
  wallthickness INT NOT NULL DEFAULT 0,
  group_id INT NOT NULL DEFAULT 0,
  PRIMARY KEY (id),
  KEY owner (owner),
  KEY category (category)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Heightmap: one line of tiles per row, rows separated by CHAR(10); a digit is the tile height, 'x' is blocked.
DROP TABLE IF EXISTS room_models;
CREATE TABLE room_models (
  id VARCHAR(50) NOT NULL,
  door_x INT NOT NULL DEFAULT 0,
  door_y INT NOT NULL DEFAULT 0,
  door_z DOUBLE NOT NULL DEFAULT 0,
  door_dir INT NOT NULL DEFAULT 2,
  heightmap TEXT NOT NULL DEFAULT '',
  PRIMARY KEY (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

INSERT INTO room_models (id, door_x, door_y, door_z, door_dir, heightmap) VALUES
('model_a', 0, 5, 0, 2, CONCAT_WS(CHAR(10),
  'xxxxxxxxxx',
  'x00000000x',
  'x00000000x',
  'x00000000x',
  'x00000000x',
  '000000000x',
  'x00000000x',
  'x00000000x',
  'x00000000x',
  'x00000000x',
  'x00000000x',
  'xxxxxxxxxx'));

-- room_items is a view over items (HabboWheel and MoodlightSwitch use it); drop it before items.
DROP VIEW IF EXISTS room_items;
DROP TABLE IF EXISTS items;
CREATE TABLE items (
  id INT UNSIGNED NOT NULL AUTO_INCREMENT,
  baseid INT UNSIGNED NOT NULL,
  userid INT UNSIGNED NOT NULL,
  roomid INT UNSIGNED NOT NULL DEFAULT 0,
  x INT NOT NULL DEFAULT 0,
  y INT NOT NULL DEFAULT 0,
  z VARCHAR(20) NOT NULL DEFAULT '0.0',
  rot INT NOT NULL DEFAULT 0,
  wallpos VARCHAR(100) NOT NULL DEFAULT '',
  extradata TEXT NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  KEY userid (userid),
  KEY roomid (roomid)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE VIEW room_items AS SELECT items.*, items.extradata AS extra_data FROM items;

DROP TABLE IF EXISTS moodlight_presets;
CREATE TABLE moodlight_presets (
  id INT UNSIGNED NOT NULL AUTO_INCREMENT,
  item_id INT UNSIGNED NOT NULL DEFAULT 0,
  color_code VARCHAR(10) NOT NULL DEFAULT '#000000',
  color_intensity INT NOT NULL DEFAULT 255,
  background_only ENUM('0','1') NOT NULL DEFAULT '0',
  PRIMARY KEY (id),
  KEY item_id (item_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS furniture;
CREATE TABLE furniture (
  id INT UNSIGNED NOT NULL AUTO_INCREMENT,
  item_name VARCHAR(100) NOT NULL DEFAULT '',
  `type` VARCHAR(1) NOT NULL DEFAULT 's',
  sprite_id INT NOT NULL DEFAULT 0,
  stack_height VARCHAR(10) NOT NULL DEFAULT '1.0',
  can_sit ENUM('0','1') NOT NULL DEFAULT '0',
  can_walk ENUM('0','1') NOT NULL DEFAULT '0',
  interaction_type VARCHAR(50) NOT NULL DEFAULT 'default',
  PRIMARY KEY (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS navigator_publics;
CREATE TABLE navigator_publics (
  id INT NOT NULL AUTO_INCREMENT,
  bannertype VARCHAR(10) NOT NULL DEFAULT '1',
  caption VARCHAR(100) NOT NULL DEFAULT '',
  description VARCHAR(255) NOT NULL DEFAULT '',
  image VARCHAR(255) NOT NULL DEFAULT '',
  tag VARCHAR(100) NOT NULL DEFAULT '',
  room_id INT UNSIGNED NOT NULL DEFAULT 0,
  incat INT UNSIGNED NOT NULL DEFAULT 0,
  typeofdata INT NOT NULL DEFAULT 0,
  PRIMARY KEY (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS navigator_flatcats;
CREATE TABLE navigator_flatcats (
  id INT NOT NULL AUTO_INCREMENT,
  caption VARCHAR(100) NOT NULL DEFAULT '',
  min_rank INT UNSIGNED NOT NULL DEFAULT 1,
  PRIMARY KEY (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- parent_id -1 marks a top-level page; page_text1/page_text2 hold '|'-separated texts.
DROP TABLE IF EXISTS catalog_pages_old;
CREATE TABLE catalog_pages_old (
  id INT NOT NULL AUTO_INCREMENT,
  parent_id INT NOT NULL DEFAULT -1,
  caption VARCHAR(100) NOT NULL DEFAULT '',
  icon_color INT NOT NULL DEFAULT 0,
  icon_image INT NOT NULL DEFAULT 0,
  visible ENUM('0','1') NOT NULL DEFAULT '1',
  enabled ENUM('0','1') NOT NULL DEFAULT '1',
  min_rank INT UNSIGNED NOT NULL DEFAULT 1,
  club_only ENUM('0','1') NOT NULL DEFAULT '0',
  page_layout VARCHAR(50) NOT NULL DEFAULT '',
  page_text1 TEXT NOT NULL DEFAULT '',
  page_text2 TEXT NOT NULL DEFAULT '',
  PRIMARY KEY (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- item_ids and amount are ';'-separated lists.
DROP TABLE IF EXISTS catalog_items;
CREATE TABLE catalog_items (
  id INT UNSIGNED NOT NULL AUTO_INCREMENT,
  page_id INT NOT NULL DEFAULT 0,
  item_ids VARCHAR(255) NOT NULL DEFAULT '',
  catalog_name VARCHAR(100) NOT NULL DEFAULT '',
  cost_credits INT NOT NULL DEFAULT 0,
  cost_pixels INT NOT NULL DEFAULT 0,
  cost_crystal INT NOT NULL DEFAULT 0,
  amount VARCHAR(255) NOT NULL DEFAULT '1',
  song_id INT NOT NULL DEFAULT 0,
  is_ltd ENUM('0','1') NOT NULL DEFAULT '0',
  limited_stack INT NOT NULL DEFAULT 0,
  limited_sells INT NOT NULL DEFAULT 0,
  vip INT NOT NULL DEFAULT 0,
  extradata VARCHAR(255) NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  KEY page_id (page_id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS ecotron_rewards;
CREATE TABLE ecotron_rewards (
  id INT UNSIGNED NOT NULL AUTO_INCREMENT,
  item_id INT UNSIGNED NOT NULL DEFAULT 0,
  reward_level INT UNSIGNED NOT NULL DEFAULT 1,
  PRIMARY KEY (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS pets_racesoncatalogue;
CREATE TABLE pets_racesoncatalogue (
  raceid INT NOT NULL DEFAULT 0,
  color1 INT NOT NULL DEFAULT 0,
  color2 INT NOT NULL DEFAULT 0,
  has1color ENUM('0','1') NOT NULL DEFAULT '0',
  has2color ENUM('0','1') NOT NULL DEFAULT '0',
  KEY raceid (raceid)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS achievements;
CREATE TABLE achievements (
  id INT UNSIGNED NOT NULL AUTO_INCREMENT,
  group_name VARCHAR(100) NOT NULL DEFAULT '',
  category VARCHAR(100) NOT NULL DEFAULT '',
  level INT NOT NULL DEFAULT 1,
  progress_needed INT NOT NULL DEFAULT 1,
  reward_pixels INT NOT NULL DEFAULT 0,
  reward_points INT NOT NULL DEFAULT 0,
  PRIMARY KEY (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS quests;
CREATE TABLE quests (
  id INT UNSIGNED NOT NULL AUTO_INCREMENT,
  category VARCHAR(100) NOT NULL DEFAULT '',
  series_number INT NOT NULL DEFAULT 1,
  goal_type INT NOT NULL DEFAULT 0,
  goal_data INT NOT NULL DEFAULT 0,
  name VARCHAR(100) NOT NULL DEFAULT '',
  reward INT NOT NULL DEFAULT 0,
  data_bit VARCHAR(100) NOT NULL DEFAULT '',
  PRIMARY KEY (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- colors is a ';'-separated pair; pane and topics are read as bytes.
DROP TABLE IF EXISTS groups_details;
CREATE TABLE groups_details (
  id INT NOT NULL AUTO_INCREMENT,
  name VARCHAR(100) NOT NULL DEFAULT '',
  description VARCHAR(255) NOT NULL DEFAULT '',
  badge VARCHAR(100) NOT NULL DEFAULT '',
  ownerid INT NOT NULL DEFAULT 0,
  roomid INT NOT NULL DEFAULT 0,
  created VARCHAR(50) NOT NULL DEFAULT '',
  `type` INT NOT NULL DEFAULT 0,
  recommended INT NOT NULL DEFAULT 0,
  views INT NOT NULL DEFAULT 0,
  pane TINYINT UNSIGNED NOT NULL DEFAULT 0,
  topics TINYINT UNSIGNED NOT NULL DEFAULT 0,
  colors VARCHAR(50) NOT NULL DEFAULT '',
  PRIMARY KEY (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

DROP TABLE IF EXISTS groups_memberships;
CREATE TABLE groups_memberships (
  userid INT UNSIGNED NOT NULL DEFAULT 0,
  groupid INT NOT NULL DEFAULT 0,
  member_rank VARCHAR(10) NOT NULL DEFAULT '1',
  is_current ENUM('0','1') NOT NULL DEFAULT '0',
  is_pending ENUM('0','1') NOT NULL DEFAULT '0',
  KEY userid (userid),
  KEY groupid (groupid)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
