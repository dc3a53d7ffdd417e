-- Moving, room furniture, groups, quests, moderation, game center: users 40-49, rows 400-499.
INSERT INTO users (id, username, auth_ticket) VALUES (40, 'walker', 'ticket-walker'), (42, 'stroller', 'ticket-stroller'),
  (44, 'decorator', 'ticket-decorator'), (45, 'guildmember', 'ticket-guildmember'), (46, 'guildowner', 'ticket-guildowner'),
  (47, 'quester', 'ticket-quester'), (48, 'moderator', 'ticket-moderator');
INSERT INTO users (id, username, auth_ticket, look, motto, mail) VALUES (41, 'watcher', 'ticket-watcher', 'hd-190-2', '', ''),
  (43, 'absent', 'ticket-absent', '', 'away', 'a@play.test'), (49, 'cautioned', 'ticket-cautioned', '', 'be good', 'c@play.test');
UPDATE users SET `rank` = 7 WHERE id = 48;
INSERT INTO user_info (user_id, cfhs, cfhs_abusive, cautions, bans) VALUES (49, 1, 2, 3, 4);

-- Door (0,1); (5,1) is walkable but walled off.
INSERT INTO room_models (id, door_x, door_y, door_z, door_dir, heightmap) VALUES
  ('model_400', 0, 1, 0, 2, CONCAT_WS(CHAR(10), 'xxxxxx', '00x0x0', 'x0x0xx', 'x000xx', 'xxxxxx'));
INSERT INTO rooms (id, caption, description, owner, model_name, tags) VALUES
  (400, 'Walk room', 'Walks', 'walker', 'model_a', 'play;walk;'), (401, 'Furni room', '', 'decorator', 'model_a', ''),
  (402, 'Maze room', '', 'stroller', 'model_400', ''), (403, 'Stack room', '', 'decorator', 'model_a', ''),
  (404, 'Wall room', '', 'decorator', 'model_a', ''), (405, 'Guild room', '', 'guildowner', 'model_a', ''),
  (406, 'Gift room', '', 'stroller', 'model_a', '');
INSERT INTO rooms (id, caption, owner, group_id) VALUES (407, 'Lost guild room', 'guildowner', 499);

INSERT INTO furniture (id, item_name, `type`, sprite_id, stack_height, can_sit, can_walk) VALUES
  (400, 'play_chair', 's', 4000, '1.0', '1', '0'), (401, 'play_table', 's', 4001, '1.0', '0', '0'), (402, 'play_rug', 's', 4002, '0.5', '0', '1');
INSERT INTO furniture (id, item_name, `type`, sprite_id, interaction_type) VALUES (403, 'play_poster', 'i', 4003, 'default'),
  (404, 'play_wallpaper', 'i', 3001, 'default'), (405, 'play_stickie', 'i', 4005, 'postit'), (406, 'play_wheel', 'i', 4006, 'habbowheel'),
  (407, 'play_dimmer', 'i', 4007, 'dimmer'), (408, 'play_guild', 's', 4008, 'guild'), (409, 'play_lamp', 's', 4009, 'default'),
  (410, 'play_gift', 's', 4010, 'gift');
INSERT INTO items (id, baseid, userid, roomid, x, y, rot, extradata) VALUES (400, 401, 40, 400, 2, 4, 0, ''), (401, 400, 40, 400, 1, 3, 4, ''),
  (402, 402, 40, 400, 2, 2, 0, ''), (410, 409, 44, 0, 0, 0, 0, ''), (411, 403, 44, 0, 0, 0, 0, ''), (412, 404, 44, 0, 0, 0, 0, '201'),
  (416, 402, 44, 0, 0, 0, 0, ''), (417, 405, 44, 0, 0, 0, 0, ''), (413, 401, 44, 403, 5, 5, 0, ''), (415, 409, 44, 403, 6, 6, 0, ''),
  (421, 408, 46, 405, 3, 3, 2, '400'), (422, 410, 42, 406, 4, 4, 0, '41;for you;3;7'), (423, 408, 46, 407, 3, 3, 2, '499'),
  (424, 410, 46, 407, 4, 4, 0, '498;for you;3;7'), (425, 409, 44, 0, 0, 0, 0, '');
INSERT INTO items (id, baseid, userid, roomid, wallpos, extradata) VALUES (418, 405, 44, 404, ':w=1,1 l=1,1 r', ''),
  (419, 406, 44, 404, ':w=2,1 l=1,1 r', '0'), (420, 407, 44, 404, ':w=3,1 l=1,1 r', '1,1,1,#000000,255');
INSERT INTO moodlight_presets (id, item_id, color_code, color_intensity, background_only) VALUES
  (400, 420, '#FF0000', 200, '0'), (401, 420, '#00FF00', 100, '1');

INSERT INTO groups_details (id, name, description, badge, ownerid, roomid, created, colors) VALUES
  (400, 'Guild', 'Ours', 'b05', 45, 405, 'jan', '242424;ffffff'),
  (401, 'Owned', '', 'b0101', 46, 405, 'feb', 'aaaaaa;bbbbbb');
INSERT INTO groups_memberships (userid, groupid, member_rank, is_current, is_pending) VALUES (45, 400, '3', '1', '0'), (47, 400, '1', '0', '0');

INSERT INTO quests (id, category, series_number, goal_type, goal_data, name, reward, data_bit) VALUES
  (400, 'play_room', 1, 3, 0, 'ENTER', 5, 'a'), (401, 'play_room', 2, 4, 7, 'WALK', 10, 'b'),
  (402, 'play_social', 1, 5, 0, 'FRIEND', 15, 'c');
