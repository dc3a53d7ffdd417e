-- Start, handshake and the message ids: users 1-9, room 1.
INSERT INTO users (id, username, auth_ticket, credits) VALUES (1, 'starter', 'ticket-start', 10), (2, 'crypto', 'ticket-crypto', 10), (3, 'console', 'ticket-console', 10),
  (4, 'named', 'ticket-named', 10);
INSERT INTO rooms (id, caption, owner, model_name) VALUES (1, 'Start room', 'starter', 'model_a');
