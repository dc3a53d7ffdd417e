-- Login, hotel view, friends, achievements, profile, badges, looks and tags: users 10-19; achievement, category, group and badge rows 100-199.
INSERT INTO users (id, username, auth_ticket, `rank`, home_room) VALUES (10, 'u_login', 'ticket-login', 1, 100),
(11, 'u_staff', 'ticket-staff', 6, 0), (12, 'u_rank5', 'ticket-rank5', 5, 0), (14, 'u_friends', 'ticket-friends', 1, 0),
(16, 'u_asker', 'ticket-asker', 7, 0), (17, 'u_badges', 'ticket-badges', 1, 0), (19, 'u_profile', 'ticket-profile', 1, 0);
INSERT INTO users (id, username, auth_ticket, credits, activity_points, crystals, look, gender, motto, account_created) VALUES
(13, 'u_purse', 'ticket-purse', 1234, 567, 89, 'hd-190-2', 'F', 'rich', ''),
(15, 'u_friend', 'ticket-friend', 0, 0, 0, 'hd-195-3', 'M', 'a friend', '2012-11-20'),
(18, 'u_looks', 'ticket-looks', 0, 0, 0, 'hd-180-1', 'M', 'old motto', '');
INSERT INTO messenger_friendships (sender, receiver) VALUES (14, 15), (15, 14), (15, 19), (19, 15);
INSERT INTO messenger_requests (sender, receiver) VALUES (16, 14);
INSERT INTO achievements (id, group_name, category, level, progress_needed, reward_pixels) VALUES
(100, 'ACH_UserTest', 'social', 1, 5, 10), (101, 'ACH_UserTest', 'social', 2, 20, 40);
INSERT INTO navigator_flatcats (id, caption, min_rank) VALUES (100, 'Staff only', 6);
INSERT INTO groups_details (id, name, badge) VALUES (100, 'Friends club', 'b05114s06114');
INSERT INTO groups_memberships (userid, groupid, is_current) VALUES (15, 100, '1');
INSERT INTO user_badges (id, user_id, badge_id, badge_slot) VALUES (100, 17, 'ADM', 0), (101, 17, 'HC1', 1), (102, 17, 'GL3', 0);
INSERT INTO user_wardrobe (user_id, slot_id, look, gender) VALUES (18, 1, 'hd-600-1.ch-630-62', 'F');
INSERT INTO user_tags (id, user_id, tag) VALUES (100, 18, 'pixels'), (101, 18, 'music');
