-- Catalogue, purchase and inventory: users 20-29; pages, products, furniture, items, pets 200-299.
INSERT INTO users (id, username, auth_ticket, `rank`, credits, activity_points) VALUES
  (20, 'shopper', 'ticket-catalogue', 1, 0, 0), (21, 'browser', 'ticket-staffpage', 1, 0, 0),
  (22, 'buyer', 'ticket-buyer', 1, 100, 50), (23, 'refused', 'ticket-refused', 1, 100, 50),
  (24, 'petowner', 'ticket-petbuyer', 1, 100, 0), (25, 'collector', 'ticket-inventory', 1, 0, 0);
INSERT INTO catalog_pages_old (id, parent_id, caption, min_rank, page_layout, page_text1, page_text2) VALUES
  (200, -1, 'Test Shop', 1, 'default_3x3', 'header|teaser', 'text one|text two'), (201, 200, 'Test Pets', 1, 'pets', '', ''),
  (202, -1, 'Staff Shop', 5, 'default_3x3', '', ''), (203, 200, 'Staff Corner', 5, 'default_3x3', '', '');
INSERT INTO furniture (id, item_name, `type`, sprite_id) VALUES (200, 'test_chair', 's', 2001), (201, 'test_poster', 'i', 2002), (202, 'pet3', 's', 2003);
INSERT INTO catalog_items (id, page_id, item_ids, catalog_name, cost_credits, cost_pixels, amount) VALUES
  (200, 200, '200', 'test_chair', 10, 5, '2'), (201, 200, '201', 'test_poster', 1000, 0, '1'),
  (202, 201, '202', 'a0 pet3', 20, 0, '1'), (203, 202, '200', 'staff_chair', 10, 0, '1');
INSERT INTO ecotron_rewards (id, item_id, reward_level) VALUES (200, 201, 2);
INSERT INTO pets_racesoncatalogue (raceid, color1, color2, has1color, has2color) VALUES (3, 1, 2, '1', '0'), (3, 5, 6, '0', '1');
INSERT INTO items (id, baseid, userid, roomid, extradata) VALUES (200, 200, 25, 0, 'on'), (201, 201, 25, 0, ''), (202, 200, 25, 299, '');
INSERT INTO user_pets (id, user_id, room_id, name, race, color, `type`) VALUES (200, 25, 0, 'Bello', '2', 'ffcc00', 3), (201, 25, 299, 'Away', '1', '000000', 3);
