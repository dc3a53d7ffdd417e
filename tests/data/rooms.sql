-- Navigator, own rooms, entering, chat and chat commands: users 30-39; rooms, a public, a group and furniture 300-399.
INSERT INTO users (id, username, auth_ticket, `rank`, credits, activity_points, home_room) VALUES
(30, 'rooms_nav', 'rooms-30', 1, 0, 0, 0), (31, 'rooms_deco', 'rooms-31', 1, 0, 0, 302),
(32, 'rooms_setter', 'rooms-32', 1, 0, 0, 0), (33, 'rooms_voter', 'rooms-33', 1, 0, 0, 0),
(34, 'rooms_first', 'rooms-34', 1, 0, 0, 0), (35, 'rooms_second', 'rooms-35', 1, 20, 5, 0),
(36, 'rooms_staff', 'rooms-36', 7, 0, 0, 0), (37, 'rooms_offline', 'rooms-37', 1, 100, 10, 0);
INSERT INTO rooms (id, roomtype, caption, description, owner, category, users_now, score, tags) VALUES
(300, 'private', 'Zalnav Alpha', 'zalfinder one', 'rooms_nav', 300, 3, 0, 'zaltagone;zaltagtwo;'),
(301, 'public', 'Zalfinder Beta', '', 'rooms_nav', 300, 2, 999999, 'zaltagone;');
INSERT INTO rooms (id, caption, owner, score) VALUES (303, 'Zalsettings', 'rooms_setter', 0), (304, 'Zalvote', 'rooms_host', 5),
(305, 'Zalentry', 'rooms_host', 0), (306, 'Zalchat', 'rooms_host', 0), (307, 'Zalmeet', 'rooms_host', 0);
INSERT INTO rooms (id, caption, owner, state, password) VALUES (308, 'Zallocked', 'rooms_host', 'password', 'zalpw');
INSERT INTO rooms (id, caption, owner, wallpaper, floor, landscape, group_id) VALUES (302, 'Zaldeco', 'rooms_deco', '201', '110', '1.5', 300);
INSERT INTO navigator_publics (id, bannertype, caption, description, image, room_id, incat, typeofdata) VALUES
(300, '1', 'Zalpublic stored', 'stored desc', 'zal.png', 300, 7, 2), (301, '1', 'Zalpublic gone', '', '', 399, 7, 2);
INSERT INTO groups_details (id, name, description, badge, ownerid, roomid, created) VALUES (300, 'Zalgroup', 'zal group', 'b0503', 31, 302, '2026-01-01');
INSERT INTO groups_memberships (userid, groupid, is_current) VALUES (31, 300, '1');
INSERT INTO furniture (id, item_name, `type`, sprite_id) VALUES (300, 'zal_chair', 's', 3001), (301, 'zal_poster', 'i', 3002);
INSERT INTO items (id, baseid, userid, roomid, x, y, rot, wallpos, extradata) VALUES
(300, 300, 31, 302, 2, 3, 4, '', 'on'), (301, 301, 31, 302, 0, 0, 0, ':w=1,2 l=3,4 r', '7');
