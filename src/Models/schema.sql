CREATE TABLE "Users" ("Id" serial PRIMARY KEY, name text, email text, password text);
CREATE TABLE "Admins" ("Id" serial PRIMARY KEY, username text, password text);
CREATE TABLE "SongsInfoes" ("Id" serial PRIMARY KEY, name text, "singerName" text, category text, "uploadBy" text, location text);
CREATE TABLE "Likes" ("Id" serial PRIMARY KEY, "songId" int NOT NULL REFERENCES "SongsInfoes" ON DELETE CASCADE, "userId" int NOT NULL REFERENCES "Users" ON DELETE CASCADE);
CREATE TABLE "Comments" ("Id" serial PRIMARY KEY, "songId" int NOT NULL REFERENCES "SongsInfoes" ON DELETE CASCADE, "userId" int NOT NULL REFERENCES "Users" ON DELETE CASCADE, com text);
CREATE TABLE "Messages" ("Id" serial PRIMARY KEY, name text, email text, message text);
-- the seeded admin: user name admin, password admin (stored as System.Web.Helpers.Crypto.HashPassword gives it)
INSERT INTO "Admins" (username, password) VALUES ('admin', 'AOX3kADRgruelHcH/MksN+jEvIycwRP/5jLerUmtK5jMDkNi4vICuzz0gWgZ4awIEg==');
